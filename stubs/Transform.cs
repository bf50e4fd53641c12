// Stand-in for the Unity engine's Transform: the hierarchy and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 local_position;
        Quaternion local_rotation = Quaternion.identity;
        Vector3 local_scale = Vector3.one;
        [NonSerialized] Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public new Transform transform => this;

        public Vector3 localPosition { get => local_position; set => local_position = value; }
        public Quaternion localRotation { get => local_rotation; set => local_rotation = value.Normalized(); }
        public Vector3 localScale { get => local_scale; set => local_scale = value; }

        /// <summary>
        /// Multiplies the chain of local scales component by component and ignores every rotation
        /// in this stub, unlike Unity, whose lossyScale takes parent rotations into account; so a
        /// rotated parent with non-uniform scale gives other values here, and TransformPoint,
        /// InverseTransformPoint and SetParent inherit that.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? local_scale : Vector3.Scale(_parent.lossyScale, local_scale);

        public Vector3 position
        {
            get => _parent == null ? local_position : _parent.TransformPoint(local_position);
            set => local_position = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? local_rotation : _parent.rotation * local_rotation;
            set => local_rotation = _parent == null ? value.Normalized() : Quaternion.Inverse(_parent.rotation) * value.Normalized();
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 v, Transform relativeTo) => position += relativeTo == null ? v : relativeTo.TransformDirection(v);

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                local_scale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (was && !gameObject.activeInHierarchy) Engine.Deactivated(gameObject);
            else if (!was && gameObject.activeInHierarchy) Engine.Activated(gameObject);
        }

        /// <summary>A child by name, or a path of names joined by "/"; inactive children count.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<GameObject> Subtree() => new[] { gameObject }.Concat(children.ToList().SelectMany(c => c.Subtree()));
    }
}
