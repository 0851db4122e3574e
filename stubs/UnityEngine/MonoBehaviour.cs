// Stand-in for the Unity engine's MonoBehaviour and its yield instructions: a script's life state, its coroutines and Invokes.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // born: attached and its object built; awoken: Awake sent; isOn: OnEnable sent and no OnDisable since; started: Start sent.
        internal bool born, awoken, isOn, started;

        // Sends Awake, OnEnable or OnDisable as the object's active state and 'enabled' now call for; an inactive object's coroutines stop.
        internal void Refresh()
        {
            if (!born || destroyed || gameObject.asset) return;
            if (!gameObject.activeInHierarchy) Player.Stop(this, false);
            if (!awoken)
            {
                if (!gameObject.activeInHierarchy) return;
                awoken = true;
                Player.Send(this, "Awake");
            }
            bool on = enabled && gameObject.activeInHierarchy && !destroyed;
            if (on == isOn) return;
            isOn = on;
            Player.Send(this, on ? "OnEnable" : "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, due = Time.now + time, repeat = repeatRate }); }
        public void CancelInvoke(string methodName) { Player.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal double until;
        internal bool done, stopped;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
