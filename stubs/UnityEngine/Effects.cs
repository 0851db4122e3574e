// Stand-in for the Unity engine's Animator, AudioSource and ParticleSystem: they keep their state, nothing is animated or heard; an Animator's clip events are still sent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;
        // The events of the clip the object plays, as its animation data holds them.
        public AnimationEvent[] events = new AnimationEvent[0];
        public void Play(string stateName) { state = stateName; }
        // The clip starts over: each event calls its function on the object's scripts 'time' seconds of game time later, while the object stays active.
        public void Rebind()
        {
            state = null;
            bools.Clear();
            Player.invokes.RemoveAll(i => i.animator == this);
            foreach (var e in events)
                foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
                    if (Player.Message(mb.GetType(), e.functionName) != null)
                        Player.invokes.Add(new Player.Invocation { owner = mb, method = e.functionName, due = Time.now + e.time, animator = this });
        }
        public void SetBool(string name, bool value) { bools[name] = value; }
        internal bool isOn;
        // Turned on with its object, it plays its clip from the start again, as the engine's Animator does.
        internal void Refresh()
        {
            bool on = gameObject.activeInHierarchy && !gameObject.asset && !destroyed;
            if (on && !isOn) Rebind();
            isOn = on;
        }
    }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
    }
}
