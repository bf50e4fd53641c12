// Stand-in for the Unity engine's Animator and NavMeshAgent, kept plain: clips the host gives, straight-line walking.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>What an animation clip of the art does: started by a parameter, tagged, ending with its event.</summary>
    [System.Serializable]
    public class AnimationClipInfo
    {
        public string parameter, tag, end_message;
        public float length;
        public Vector3 offset;
    }

    public struct AnimatorStateInfo
    {
        internal string tag;
        public bool IsTag(string tag) => this.tag == tag;
    }

    /// <summary>Stores its parameters; a trigger plays its clip to the end, a bool plays its clip while true.</summary>
    public class Animator : Behaviour
    {
        public List<AnimationClipInfo> clips = new List<AnimationClipInfo>();
        [System.NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] AnimationClipInfo playing;
        [System.NonSerialized] bool triggered;
        [System.NonSerialized] float played;

        /// <summary>
        /// A trigger set while a triggered clip plays is dropped in this stub, whereas Unity keeps
        /// a trigger set until a transition consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            var clip = clips.FirstOrDefault(c => c.parameter == name);
            if (clip != null && enabled && !triggered) Play(clip, true);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            var clip = clips.FirstOrDefault(c => c.parameter == name);
            if (clip == null || !enabled) return;
            if (value && playing == null) Play(clip, false);
            else if (!value && playing == clip && !triggered) Stop();
        }

        public void SetFloat(string name, float value) => parameters[name] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { tag = playing?.tag ?? "Idle" };

        void Play(AnimationClipInfo clip, bool trigger)
        {
            Stop();
            playing = clip;
            triggered = trigger;
            played = 0;
            transform.localPosition += clip.offset;
        }

        internal override void OnEnabledChanged()
        {
            if (!enabled || !gameObject.activeInHierarchy) Stop();
        }

        void Stop()
        {
            if (playing == null) return;
            transform.localPosition -= playing.offset;
            playing = null;
            triggered = false;
        }

        internal override void Tick()
        {
            if (!triggered) return;
            played += Time.deltaTime;
            if (played < playing.length) return;
            var clip = playing;
            Stop();
            // Back to the clip of a bool that is still true, as the state machine goes back to that state.
            var held = clips.FirstOrDefault(c => parameters.TryGetValue(c.parameter, out var on) && on is true);
            if (held != null) Play(held, false);
            if (clip.end_message != null) gameObject.SendMessage(clip.end_message, SendMessageOptions.DontRequireReceiver);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public bool updateUpAxis = true;
        public bool autoBraking = true;
        [System.NonSerialized] Vector3? destination;
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// This stub always returns true and walks straight at the target, ignoring any NavMesh,
        /// unlike Unity, which plans a path over the baked NavMesh and returns false when the
        /// request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal override void Tick()
        {
            velocity = Vector3.zero;
            if (destination == null || !enabled) return;
            Vector3 d = destination.Value - transform.position;
            float left = d.magnitude - stoppingDistance;
            if (left <= 0 || speed <= 0) return;
            velocity = d.normalized * speed;
            transform.position += d.normalized * System.Math.Min(left, speed * Time.deltaTime);
        }
    }

    public enum NavMeshBuildSourceShape { Mesh, Terrain, Box, Sphere, Capsule, ModifierBox }

    public struct NavMeshBuildSource
    {
        public NavMeshBuildSourceShape shape;
        public Object sourceObject;
        public Matrix4x4 transform;
        public int area;
    }
}
