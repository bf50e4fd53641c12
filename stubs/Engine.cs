// Stand-in for the Unity engine's player loop: lifecycle messages, the frame, coroutines, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host drives: reset, frames, and the building of scenes and prefabs.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<Component> awoken = new HashSet<Component>();
        internal static HashSet<Component> started = new HashSet<Component>();
        internal static List<Component> awake_queue = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, float time)> pending_destroys = new List<(Object, float)>();
        internal static int loading;
        internal static bool building_asset;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Drops every object and the frame's state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear(); awoken.Clear(); started.Clear(); awake_queue.Clear(); coroutines.Clear(); pending_destroys.Clear();
            loading = 0;
            Time.Reset();
            Input.Reset();
            Physics.contacts.Clear();
            Application.quit = false;
            XR.XRSettings.loadedDeviceName = "";
            XR.XRSettings.enabled = false;
            QualitySettings.SetQualityLevel(2);
            QualitySettings.shadows = ShadowQuality.All;
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Objects made inside build are prefabs: never awake, never in the scene.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            building_asset = true;
            try { return build(); } finally { building_asset = false; }
        }

        /// <summary>Objects made inside build get Awake and OnEnable only when all of them exist.</summary>
        public static void BuildScene(Action build)
        {
            loading++;
            try { build(); } finally { loading--; }
            AwakeQueued();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / Time.frame)); i < n && !Application.quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            foreach (var c in Live()) if (c is MonoBehaviour && IsLive(c) && started.Add(c)) Call(c, "Start");
            // FixedUpdate and the physics step run exactly once per frame while timeScale is above
            // zero, unlike Unity, which runs them on the fixed timestep and so zero, one or
            // several times in a frame, depending on how the frame's delta compares to
            // fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                foreach (var c in Live()) if (IsLive(c) && started.Contains(c)) Call(c, "FixedUpdate");
                Physics.Step();
            }
            foreach (var c in Live()) if (IsLive(c) && started.Contains(c)) Call(c, "Update");
            foreach (var c in Live()) if (IsLive(c)) c.Tick();
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (var d in pending_destroys.Where(d => d.time <= Time.time).ToList())
            {
                pending_destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            SceneManagement.SceneManager.EndFrame();
        }

        /// <summary>Awake, enabled and on an active object: what gets Start, Update and the rest.</summary>
        static bool IsLive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled) && awoken.Contains(c);
        static List<Component> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(IsLive).ToList();

        static void RunCoroutines(bool end_of_frame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (co.Ready(end_of_frame)) co.Resume();
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.is_asset) return;
            if (loading > 0) awake_queue.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void AwakeQueued()
        {
            var queue = awake_queue.ToList();
            awake_queue.Clear();
            foreach (var c in queue)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!awoken.Add(c)) return;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
                Switched(b, true);
        }

        internal static void Activated(GameObject g)
        {
            foreach (var o in g.transform.Subtree().Where(o => o.activeInHierarchy).ToList())
                foreach (var c in o.components.ToList())
                {
                    if (!awoken.Contains(c)) { if (loading == 0) Wake(c); }
                    else if (c is Behaviour b && b.enabled) Switched(b, true);
                }
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (var o in g.transform.Subtree().Where(o => !o.destroyed).ToList())
                foreach (var c in o.components.OfType<Behaviour>().Where(b => b.enabled && awoken.Contains(b)).ToList())
                    Switched(c, false);
        }

        /// <summary>OnEnable or OnDisable to the script, then to the engine's own part that follows it.</summary>
        internal static void Switched(Behaviour b, bool on)
        {
            Call(b, on ? "OnEnable" : "OnDisable");
            b.OnEnabledChanged();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform) DestroyNow(child.gameObject);
                if (g.activeInHierarchy) Deactivated(g);
                foreach (var c in g.components.ToList()) DestroyComponent(c, false);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
                g.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else DestroyComponent(c, true);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (alone && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && awoken.Contains(c))
                Switched(b, false);
            if (awoken.Contains(c)) Call(c, "OnDestroy");
            c.destroyed = true;
            if (alone) c.gameObject.components.Remove(c);
        }

        public static bool quitting => Application.quit;
        internal static bool Clickable(MonoBehaviour m) => Method(m.GetType(), "OnMouseDown") != null;
        internal static void Click(MonoBehaviour m) => Call(m, "OnMouseDown");

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Sends a message to one component; false when it has no method of that name.</summary>
        internal static bool Call(Component c, string name, object value = null)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return false;
            var m = Method(c.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object result;
            try
            {
                result = m.Invoke(c, ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged with its stack and the frame goes on.
                Debug.LogError(e.InnerException);
                return true;
            }
            if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            return true;
        }

        internal static object Convert(object value, Type type) =>
            value == null || type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, type);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object waiting;
        float until;
        int last;

        internal bool Ready(bool end_of_frame)
        {
            if (waiting is WaitForEndOfFrame) return end_of_frame;
            if (end_of_frame || last == Time.frameCount) return false;
            if (waiting is WaitForSeconds) return Time.time >= until;
            if (waiting is Coroutine other) return other.done;
            return true;
        }

        internal void Resume()
        {
            last = Time.frameCount;
            try { if (!routine.MoveNext()) { done = true; return; } }
            catch (Exception e) { Debug.LogError(e); done = true; return; }
            waiting = routine.Current;
            if (waiting is WaitForSeconds w) until = Time.time + w.seconds;
        }
    }
}
