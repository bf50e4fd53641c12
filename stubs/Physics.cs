// Stand-in for the Unity engine's physics, kept plain: every collider is a sphere, bodies move by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force)
        {
            // The velocity changes at once and there is no force mode, whereas Unity gathers the
            // force and applies it in the next physics step.
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }

        public void MovePosition(Vector3 p) => transform.position = p;
        public void Sleep() => velocity = Vector3.zero;

        // A body moves on its own only at the root and unfrozen; a parented one is carried by its parent.
        internal bool Moves => !isKinematic && transform.parent == null && (constraints & RigidbodyConstraints.FreezePosition) != RigidbodyConstraints.FreezePosition;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;

        /// <summary>
        /// Every collider, BoxCollider and MeshCollider included, acts as a sphere of this radius
        /// times the largest absolute axis of lossyScale, whereas Unity uses the box's size or the
        /// mesh's shape.
        /// </summary>
        internal float Radius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 oc = ray.origin - c.transform.position;
                float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - c.Radius * c.Radius);
                if (disc < 0) continue;
                float d = -b - (float)Math.Sqrt(disc);
                if (d < 0 || d > best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
            }
            return hit.collider != null;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            // No body ever turns in this stub, so the FreezeRotation flags have no effect and only
            // the position flags are read.
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).Where(r => r.Moves).ToList())
            {
                if (body.useGravity) body.velocity += gravity * dt;
                Vector3 p = body.position + body.velocity * dt;
                if (body.constraints.HasFlag(RigidbodyConstraints.FreezePositionX)) p.x = body.position.x;
                if (body.constraints.HasFlag(RigidbodyConstraints.FreezePositionY)) p.y = body.position.y;
                if (body.constraints.HasFlag(RigidbodyConstraints.FreezePositionZ)) p.z = body.position.z;
                body.position = p;
            }

            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (ra == rb || Related(a.transform, b.transform)) continue;
                    if (!(trigger ? ra != null || rb != null : (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
                    Vector3 d = b.transform.position - a.transform.position;
                    float reach = a.Radius + b.Radius;
                    if (d.magnitude > reach + 0.01f) continue;
                    now.Add((a, b));
                    if (!trigger)
                    {
                        bool ma = ra != null && ra.Moves, mb = rb != null && rb.Moves;
                        float share = ma && mb ? rb.mass / (ra.mass + rb.mass) : 1f;
                        // Two bodies at one point are pushed apart in opposite directions.
                        Vector3 n = d == Vector3.zero ? -Vector3.up : d.normalized;
                        if (ma) PushOut(ra, -n, reach - d.magnitude, share);
                        if (mb) PushOut(rb, n, reach - d.magnitude, ma ? 1f - share : 1f);
                    }
                }

            foreach (var pair in now.Where(p => !contacts.Contains(p))) Send(pair, "Enter");
            // Only trigger pairs get a Stay message here, whereas Unity also sends OnCollisionStay
            // to touching colliders on each physics step.
            foreach (var pair in now.Where(contacts.Contains)) if (pair.Item1.isTrigger || pair.Item2.isTrigger) Send(pair, "Stay");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Send(pair, "Exit");
            contacts = now;
        }

        static bool Related(Transform a, Transform b)
        {
            for (var t = a.parent; t != null; t = t.parent) if (t == b) return true;
            for (var t = b.parent; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        /// <summary>
        /// Moves the body its share of the way out along n and takes away its speed into the other; friction takes 0.6 of
        /// that speed off its sliding speed along the contact, as Unity's default material.
        /// </summary>
        static void PushOut(Rigidbody body, Vector3 n, float overlap, float share)
        {
            if (overlap > 0) body.position += n * overlap * share;
            float into = Math.Min(0, Vector3.Dot(body.velocity, n));
            body.velocity -= n * into;
            Vector3 slide = body.velocity - n * Vector3.Dot(body.velocity, n);
            body.velocity -= slide.magnitude <= -0.6f * into ? slide : slide.normalized * -0.6f * into;
        }

        static void Send((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (self.destroyed || other.destroyed || !self.gameObject) continue;
                // The one contact point lies on the other collider's sphere, facing self, whereas
                // Unity reports the points where the real shapes touch.
                object arg = trigger ? other : new Collision
                {
                    gameObject = other.gameObject, transform = other.transform, collider = other, rigidbody = other.attachedRigidbody,
                    contacts = new[] { new ContactPoint { point = other.transform.position + (self.transform.position - other.transform.position).normalized * other.Radius } }
                };
                foreach (var c in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Call(c, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
            }
        }
    }
}
