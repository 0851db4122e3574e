// The plug-in stand-ins' frame hook: a hidden object whose script answers their calls on a later frame, as the real SDKs
// answer once the call has returned, and which holds their state while the engine runs (Player.Reset clears it with the objects).
using System;
using System.Collections.Generic;
using UnityEngine;

sealed class PluginLoop : MonoBehaviour
{
    static PluginLoop live;
    readonly Queue<Action> due = new Queue<Action>();
    readonly Dictionary<Type, object> states = new Dictionary<Type, object>();

    static PluginLoop Live
    {
        get
        {
            if (live == null)
            {
                var go = new GameObject("Plug-ins");
                DontDestroyOnLoad(go);
                live = go.AddComponent<PluginLoop>();
            }
            return live;
        }
    }

    // A plug-in's state, new with each run of the engine.
    internal static T State<T>() where T : new()
    {
        object state;
        if (!Live.states.TryGetValue(typeof(T), out state)) Live.states[typeof(T)] = state = new T();
        return (T)state;
    }

    // Runs the answer in a later Update, never inside the call that asked for it.
    internal static void Later(Action answer)
    {
        Live.due.Enqueue(answer);
    }

    void Update()
    {
        for (int n = due.Count; n > 0; n--)
        {
            try { due.Dequeue()(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
