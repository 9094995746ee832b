// Stand-in for Unity's Animation, AnimationState, WrapMode and Animator (UnityEngine): states play over game time, draw nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    // A clip's playback; there is no art, so a clip is 1 s long unless set otherwise.
    public class AnimationState
    {
        float baseTime;
        float since;
        bool on;

        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get; set; } = 1f;
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }

        bool Loops => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever;

        public bool enabled
        {
            get => on && !Finished;
            set
            {
                if (value && !on) since = Time.time;
                if (!value && on) baseTime = time;
                on = value;
            }
        }

        bool Finished => !Loops && (speed >= 0f ? RawTime >= length : RawTime <= 0f);

        float RawTime => on ? baseTime + (Time.time - since) * speed : baseTime;

        public float time
        {
            get
            {
                float t = RawTime;
                return Loops ? t : Mathf.Clamp(t, 0f, length);
            }
            set
            {
                baseTime = value;
                since = Time.time;
            }
        }

        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }

        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> list = new List<AnimationState>();
        int listOwner;

        // A clone (Instantiate) gets its own copies of the original's states.
        List<AnimationState> states
        {
            get
            {
                if (listOwner != GetInstanceID())
                {
                    list = list.ConvertAll(s => s.Copy());
                    listOwner = GetInstanceID();
                }
                return list;
            }
        }

        // States are made on first use of a name, standing in for the clips the art would hold.
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states)
                    if (s.name == name) return s;
                var state = new AnimationState { name = name };
                list = new List<AnimationState>(states) { state };
                return state;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                    if (s.enabled) return true;
                return false;
            }
        }

        /// <summary>
        /// With no states yet, this creates and plays a state named "" and returns true; Unity
        /// returns false when there is no default clip.
        /// </summary>
        public bool Play() => Play(states.Count > 0 ? states[0].name : "");

        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            foreach (AnimationState s in states)
                if (s != target) s.enabled = false;
            if (!target.enabled)
            {
                if (target.speed >= 0f && target.time >= target.length) target.time = 0f;
                target.enabled = true;
            }
            target.weight = 1f;
            // Always reports success, whereas Unity returns false when no clip by that name
            // exists.
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    public class Animator : Behaviour
    {
        string state;

        /// <summary>
        /// Only records the state name: no controller runs, so no transitions or parameters take
        /// effect, unlike Unity's Animator.
        /// </summary>
        public void Play(string stateName)
        {
            state = stateName;
        }
    }
}
