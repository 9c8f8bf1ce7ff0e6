/*
 * Stand-in for the Unity engine (not Unity): an Animator with parameters and the clips that the
 * host gives it. A trigger leads to states played in turn, each with a name and a length in
 * seconds; a state may name a function sent to the object (SendMessage) when it ends, as an
 * animation event. A clip with no trigger plays whenever the object becomes active. No curves.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimatorState
    {
        public readonly string name;
        public readonly float length;
        public readonly string eventFunction;

        public AnimatorState(string name, float length, string eventFunction = null)
        {
            this.name = name;
            this.length = length;
            this.eventFunction = eventFunction;
        }
    }

    public sealed class AnimatorClip
    {
        public readonly string trigger;
        public readonly AnimatorState[] states;

        /// <summary>A null trigger: the clip plays whenever the object becomes active.</summary>
        public AnimatorClip(string trigger, params AnimatorState[] states)
        {
            this.trigger = trigger;
            this.states = states;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state != null && state == name; }
    }

    public class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();

        public List<AnimatorClip> clips = new List<AnimatorClip>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimatorClip playing;
        int stateIndex;
        float stateTime;

        public Animator() { all.Add(this); }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

        public void SetTrigger(string name)
        {
            if (!isEnabled || !Engine.Live(gameObject)) return;
            AnimatorClip clip = clips.Find(c => c.trigger == name);
            if (clip != null) Play(clip);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = playing == null ? null : playing.states[stateIndex].name };
        }

        void Play(AnimatorClip clip)
        {
            playing = clip;
            stateIndex = 0;
            stateTime = 0;
        }

        internal void BecameActive()
        {
            AnimatorClip clip = clips.Find(c => c.trigger == null);
            if (clip != null && isEnabled) Play(clip);
        }

        internal void Stop() { playing = null; }
        internal override void EnabledChanged() { if (!isEnabled) Stop(); }

        // Clips run on scaled time.
        internal static void StepAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator animator in all.ToArray())
            {
                if (animator.playing == null || !animator.isEnabled || !Engine.Live(animator.gameObject)) continue;
                animator.stateTime += Time.deltaTime;
                AnimatorState state = animator.playing.states[animator.stateIndex];
                if (animator.stateTime < state.length) continue;
                animator.stateTime = 0;
                if (++animator.stateIndex == animator.playing.states.Length) animator.playing = null;
                if (state.eventFunction != null) animator.gameObject.SendMessage(state.eventFunction);
            }
        }
    }
}
