// Stand-in for the Unity engine's Animator, AudioSource and ParticleSystem: they keep their state, nothing is animated or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;
        public void Play(string stateName) { state = stateName; }
        public void Rebind() { state = null; bools.Clear(); }
        public void SetBool(string name, bool value) { bools[name] = value; }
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
