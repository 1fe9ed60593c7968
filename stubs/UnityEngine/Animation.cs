// Stand-in for UnityEngine (Unity 4): legacy Animation with states that advance in time, stop at the end
// of their clip unless looping, and fire the clip's AnimationEvents by message to the object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length = 1, frameRate = 30;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public sealed class AnimationEvent
    {
        public string functionName, stringParameter;
        public float floatParameter, time;
        public int intParameter;
    }

    public sealed class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed = 1, time;
        public WrapMode wrapMode;
        public bool enabled;
        public float length { get { return clip.length; } }
        public static implicit operator bool(AnimationState s) { return (object)s != null; }

        internal void Advance(Animation owner, float dt)
        {
            float len = length, from = time, to = from + dt * speed;
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
            // PingPong is handled as Loop in this stub, so time wraps back to the clip start
            // instead of running backwards as it does in Unity.
            bool loop = mode == WrapMode.Loop || mode == WrapMode.PingPong, end = !loop && to >= len;
            if (!loop && from >= len) return;  // ClampForever, already held at the end
            time = loop && len > 0 ? to % len : end ? len : to;
            if (end && mode != WrapMode.ClampForever) { enabled = false; time = 0; }
            if (loop && to >= len) { Fire(owner, from, len, false); Fire(owner, 0, to % len, false); }
            else Fire(owner, from, to, end);
        }
        void Fire(Animation owner, float from, float to, bool toEnd)
        {
            foreach (AnimationEvent e in clip.events.ToArray())
                if (e.time >= from && (e.time < to || toEnd && e.time <= length) && !owner.destroyed)
                    if (!Engine.Message(owner.gameObject, e.functionName, e))
                        Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
            if (this.clip == null) this.clip = clip;
        }

        // Plays at once, stopping the others; a state already playing keeps its time.
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState s in states) if (s != state) { s.enabled = false; s.time = 0; }
            state.enabled = true;
            return true;
        }
        /// <summary>
        /// This switches at once, with no blend, unlike Unity, which fades the state weights over
        /// 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string name) { Play(name); }
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        internal override void Tick() { foreach (AnimationState s in states.ToArray()) if (s.enabled) s.Advance(this, Time.deltaTime); }
        internal override void Cloned(Component source)
        {
            foreach (AnimationState s in ((Animation)source).states) states.Add(new AnimationState { clip = s.clip, name = s.name, wrapMode = s.wrapMode, speed = s.speed });
        }
    }
}
