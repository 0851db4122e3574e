// Stand-in for the Unity engine's player loop: the host runs frames (messages, coroutines, Invokes, mouse, destroys), sets input and screen, and looks up objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        const double Epsilon = 1e-5;
        internal static int frame;
        static double fixedTime;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static GameObject hovered, pressed;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
            // Set for an Animator's clip event.
            public Animator animator;
        }

        #region Host

        public static string DataPath { get { return Application.persistentDataPath; } set { Application.persistentDataPath = value; } }
        public static bool QuitRequested { get { return Application.quitRequested; } }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void MoveMouse(Vector2 screenPoint) { Input.mousePosition = screenPoint; }
        // A mouse button is KeyCode.Mouse0; a key pressed or released is Down or Up for the next frame.
        public static void Press(KeyCode key) { Input.Press(key); }
        public static void Release(KeyCode key) { Input.Release(key); }
        // Characters typed for the next frame ('\b' is a backspace); the controls drawn in the last OnGUI pass, one line each.
        public static void TypeText(string text) { Input.typed += text; }
        public static string[] GUIControls { get { return GUI.drawn.ToArray(); } }

        // One frame: scene loads, Starts, FixedUpdate, mouse messages, Update, coroutines, Invokes, LateUpdate, OnPreRender, OnGUI, destroys.
        public static void Frame(float deltaTime = 0.02f)
        {
            frame++;
            var dt = Time.deltaTime = deltaTime * Time.timeScale;
            Time.now += dt;
            SceneManager.Activate();
            RunStarts();
            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.fixedDeltaTime > 0f && fixedTime + Time.fixedDeltaTime <= Time.now + Epsilon)
            {
                fixedTime += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = dt;
            Mouse();
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            Broadcast("LateUpdate");
            foreach (var mb in Scripts()) { var cam = mb.GetComponent<Camera>(); if (cam != null && cam.enabled) Send(mb, "OnPreRender"); }
            GUI.BeginPass();
            Broadcast("OnGUI");
            Object.DestroyDue(Time.now + Epsilon);
            Input.EndFrame();
        }

        public static void Run(int frames, float deltaTime = 0.02f) { for (int i = 0; i < frames; i++) Frame(deltaTime); }
        public static void RunSeconds(float seconds, float deltaTime = 0.02f) { for (double t = 0; t + Epsilon < seconds; t += deltaTime) Frame(deltaTime); }

        // Destroys every object without messages and clears the engine's state: scenes, loaded prefabs, time, input, GUI, screen, PlayerPrefs in memory.
        public static void Reset()
        {
            foreach (var go in GameObject.all) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            GameObject.all.Clear();
            Object.pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            SceneManager.Reset();
            Resources.prefabs.Clear();
            Input.Reset();
            GUI.Reset();
            PlayerPrefs.Reset();
            Time.now = fixedTime = 0;
            Time.deltaTime = Time.fixedDeltaTime = 0.02f;
            Time.timeScale = 1f;
            frame = 0;
            hovered = pressed = null;
            Application.quitRequested = false;
            SetScreen(1080, 1920);
        }

        // A live object by name, or by a path "name/child/..." whose first part names any live object; inactive ones included.
        public static GameObject Find(string nameOrPath)
        {
            var parts = nameOrPath.Split(new[] { '/' }, 2);
            foreach (var go in GameObject.all.ToArray())
            {
                if (go.name != parts[0]) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // A click on a UI Button as the event system sends it: only an active, enabled and interactable one calls its onClick.
        public static bool Click(GameObject target)
        {
            var button = target == null ? null : target.GetComponent<Button>();
            if (button == null || !target.activeInHierarchy || !button.enabled || !button.interactable) return false;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        #endregion

        #region Messages

        // The most derived declaration of a parameterless message, private ones included, as Unity calls one method per name.
        internal static MethodInfo Message(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (messages.TryGetValue(key, out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[key] = m;
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static object Send(MonoBehaviour mb, string name)
        {
            var m = Message(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        static List<MonoBehaviour> Scripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in GameObject.all)
                foreach (var c in go.components) { var mb = c as MonoBehaviour; if (mb != null && mb.isOn) list.Add(mb); }
            return list;
        }

        static void Broadcast(string name)
        {
            foreach (var mb in Scripts()) if (mb.isOn && mb.started) Send(mb, name);
        }

        static void RunStarts()
        {
            foreach (var mb in Scripts())
            {
                if (!mb.isOn || mb.started) continue;
                mb.started = true;
                var routine = Send(mb, "Start") as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }
        }

        static void Mouse()
        {
            GameObject hit = null;
            RaycastHit h;
            var cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out h)) hit = h.collider.gameObject;
            if (hovered != hit)
            {
                if (hovered != null) SendAll(hovered, "OnMouseExit");
                hovered = hit;
                if (hit != null) SendAll(hit, "OnMouseEnter");
            }
            if (hit != null && Input.GetKeyDown(KeyCode.Mouse0)) { pressed = hit; SendAll(hit, "OnMouseDown"); }
            if (hit != null) SendAll(hit, "OnMouseOver");
            if (pressed != null && Input.GetKey(KeyCode.Mouse0)) SendAll(pressed, "OnMouseDrag");
            if (pressed != null && Input.GetKeyUp(KeyCode.Mouse0))
            {
                var p = pressed;
                pressed = null;
                SendAll(p, "OnMouseUp");
                if (p == hit) SendAll(p, "OnMouseUpAsButton");
            }
        }

        // Mouse messages go to every awoken script of the object, as SendMessage does.
        static void SendAll(GameObject go, string name)
        {
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed && go.activeInHierarchy) Send(mb, name);
            }
        }

        #endregion

        #region Coroutines and Invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject.asset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", owner.name));
                return null;
            }
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once, and the caller goes on when it ends.
        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.stopped)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!more) { c.stack.Pop(); continue; }
                var nested = top.Current as IEnumerator;
                if (nested != null) { c.stack.Push(nested); continue; }
                c.wait = top.Current;
                c.frame = frame + 1;
                var w = c.wait as WaitForSeconds;
                if (w != null) c.until = Time.now + w.seconds;
                return;
            }
            c.done = !c.stopped;
            c.stopped = true;
            coroutines.Remove(c);
            // Those waiting on it go on at once, as in Unity.
            if (c.done) foreach (var waiting in coroutines.ToArray()) if (waiting.wait == c && !waiting.stopped && !waiting.owner.destroyed && waiting.owner.gameObject.activeInHierarchy) Step(waiting);
        }

        // null, numbers and anything else wait for the next frame; WaitForSeconds for game time; Coroutine, AsyncOperation and WWW until done.
        static bool Ready(Coroutine c)
        {
            if (frame < c.frame) return false;
            if (c.wait is WaitForSeconds) return Time.now + Epsilon >= c.until;
            var co = c.wait as Coroutine;
            if (co != null) return co.done;
            var op = c.wait as AsyncOperation;
            if (op != null) return op.isDone;
            var www = c.wait as WWW;
            if (www != null) www.Wait();
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.stopped) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Stop(c.owner, false); continue; }
                if (Ready(c)) Step(c);
            }
        }

        // Invokes are due on game time and go on while the object is inactive; they end with the script.
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed || i.due > Time.now + Epsilon || !invokes.Contains(i)) continue;
                if (i.animator != null && !i.animator.gameObject.activeInHierarchy) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                if (Message(i.owner.GetType(), i.method) == null) Debug.LogError(string.Format("Trying to Invoke method: {0}.{1} couldn't be called.", i.owner.GetType().Name, i.method));
                else Send(i.owner, i.method);
            }
        }

        // Stops the script's coroutines, and with 'destroyed' its Invokes too.
        internal static void Stop(MonoBehaviour mb, bool destroyed)
        {
            foreach (var c in coroutines.ToArray()) if (c.owner == (object)mb) { c.stopped = true; coroutines.Remove(c); }
            if (destroyed) invokes.RemoveAll(i => i.owner == (object)mb);
        }

        #endregion
    }
}
