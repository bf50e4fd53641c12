// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name = "";
        [NonSerialized] readonly int id = ++count;
        static int count;
        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) Engine.pending_destroys.Add((obj, Time.time + t));
        }

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Copy(original, parent);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.SetPositionAndRotation(position, rotation);
            return copy;
        }

        static T Copy<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go) return (T)(Object)Cloner.Clone(go, parent);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Cloner.Clone(c.gameObject, parent, map);
                return (T)map[c];
            }
            var copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool is_asset;
        internal bool active_self = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            is_asset = Engine.building_asset;
            if (!is_asset) Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active_self;
        public bool activeInHierarchy => !destroyed && !is_asset && active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active_self) return;
            bool was = activeInHierarchy;
            active_self = value;
            if (was && !activeInHierarchy) Engine.Deactivated(this);
            else if (!was && activeInHierarchy) Engine.Activated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                received |= Engine.Call(c, method, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (!name.Contains('/')) return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var parts = name.Split('/', 2);
            foreach (var g in Engine.objects.Where(g => g.name == parts[0] && g.activeInHierarchy))
            {
                var t = g.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined just gives an empty array here, and so null from
        /// FindGameObjectWithTag, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] GameObject _gameObject;
        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);

        // Called by the frame loop for the engine's own components that move with time.
        internal virtual void Tick() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (value == _enabled) return;
                _enabled = value;
                if (Engine.awoken.Contains(this) && gameObject.activeInHierarchy) Engine.Switched(this, value);
            }
        }
        internal virtual void OnEnabledChanged() { }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            co.Resume();
            return co;
        }

        public Coroutine StartCoroutine(string method, object value = null)
        {
            var m = Engine.Method(GetType(), method);
            var args = m.GetParameters().Length == 0 ? null : new[] { Engine.Convert(value, m.GetParameters()[0].ParameterType) };
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public void StopCoroutine(Coroutine co)
        {
            if (co != null) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.coroutines) if (co.owner == this) co.done = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        /// <summary>
        /// The order is ignored in this stub, so scripts get their messages in the order their
        /// objects and components were added, whereas Unity sorts scripts by this value.
        /// </summary>
        public DefaultExecutionOrder(int order) { }
    }

    /// <summary>
    /// Instantiate's copy: a new instance of each component, with the fields Unity serializes copied,
    /// and references into the copied hierarchy pointing at the copy.
    /// </summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent) => Clone(original, parent, new Dictionary<Object, Object>());

        public static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            Engine.loading++;
            bool asset = Engine.building_asset;
            Engine.building_asset = false;
            GameObject copy;
            try
            {
                copy = Copy(original, map);
                copy.name = original.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                else copy.transform.SetPositionAndRotation(original.transform.position, original.transform.rotation);
            }
            finally
            {
                Engine.building_asset = asset;
                Engine.loading--;
            }
            if (Engine.loading == 0) Engine.AwakeQueued();
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { tag = original.tag, layer = original.layer, active_self = original.active_self };
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (var c in original.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                Engine.Added(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (Value(f.FieldType, f.GetValue(from), map, out object v)) f.SetValue(to, v);
                }
            }
        }

        static bool Value(Type type, object value, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && type.Namespace == "UnityEngine")) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value is Object o && map.TryGetValue(o, out var m)) result = m;
                return true;
            }
            // Fields of a [Serializable] class type are copied shallowly with MemberwiseClone, so
            // the copy shares the original's reference-type fields and its Object references are
            // not remapped to the clone, unlike Unity, which serializes such classes inline and
            // copies them in depth.
            if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IList).IsAssignableFrom(type))
            {
                result = value == null ? null : typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                return true;
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                result = ((Events.UnityEventBase)value)?.CopyPersistent(map);
                return true;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (value == null) return true;
                var items = new List<object>();
                foreach (var item in (IEnumerable)value)
                {
                    if (!Value(element, item, map, out object v)) return false;
                    items.Add(v);
                }
                if (type.IsArray)
                {
                    var a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    result = a;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var item in items) list.Add(item);
                    result = list;
                }
                return true;
            }
            return false;
        }
    }
}
