// Stand-in for the Unity engine's GameObject: its components in order, its Transform, tag, layer and active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // The live objects of the loaded scenes; a prefab loaded by Resources (an asset) is not among them.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset;
        internal bool activeSelfValue = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            tag = "Untagged";
            if (!asset) all.Add(this);
            AddComponent(typeof(Transform), false);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            RefreshTree();
        }

        // A component added at run time ('born') comes alive at once; one added while a clone, prefab or scene is built waits for Birth.
        internal Component AddComponent(Type type, bool born)
        {
            if (born)
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponent(r.requiredType) == null) AddComponent(r.requiredType, true);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && born && !asset) { mb.born = true; mb.Refresh(); }
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }

        internal Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        internal T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children) Collect(child, includeInactive, found);
        }

        // Brings a built tree to life: Awake and OnEnable for the scripts of its active objects, as Instantiate and a scene load do.
        internal void Birth()
        {
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>(true)) mb.born = true;
            RefreshTree();
        }

        internal void RefreshTree()
        {
            foreach (var c in components.ToArray()) { var mb = c as MonoBehaviour; if (mb != null) mb.Refresh(); var animator = c as Animator; if (animator != null) animator.Refresh(); }
            foreach (var child in transform.children.ToArray()) child.gameObject.RefreshTree();
        }

        internal void RemoveComponent(Component c)
        {
            Kill(c);
            components.Remove(c);
        }

        // OnDisable and OnDestroy for the scripts of the tree, then the objects are gone.
        internal void Destroyed()
        {
            foreach (var c in components.ToArray()) Kill(c);
            foreach (var child in transform.children.ToArray()) child.gameObject.Destroyed();
            destroyed = true;
            if (transform.parent != null) transform.parent.children.Remove(transform);
            all.Remove(this);
        }

        static void Kill(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && !mb.destroyed)
            {
                if (mb.isOn) { mb.isOn = false; Player.Send(mb, "OnDisable"); }
                if (mb.awoken) Player.Send(mb, "OnDestroy");
                Player.Stop(mb, true);
            }
            c.destroyed = true;
        }
    }
}
