// Stand-in for the Unity engine's Object: a name, a destroyed flag, and the lookups and lifetime calls the game makes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        internal bool dontDestroyOnLoad;
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();

        public string name
        {
            get { var c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : objectName; }
            set { var c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        /// <summary>
        /// Prints the type's short name, as "Cube (GameObject)", where Unity prints the
        /// namespace-qualified one, as "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return !Alive(a);
            if (ReferenceEquals(a, null)) return !Alive(b);
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj)) pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        // Destroys at once what is due by 'now'; the frame loop calls it at the end of each frame.
        internal static void DestroyDue(double now)
        {
            var due = pendingDestroy.Where(p => p.Value <= now).ToList();
            pendingDestroy.RemoveAll(p => p.Value <= now);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Alive(obj)) return;
            var go = obj as GameObject;
            if (go != null) { go.Destroyed(); return; }
            var c = obj as Component;
            // A Transform is removed like any other component in this stub, whereas Unity refuses
            // to destroy a Transform and logs an error.
            if (c != null && c.gameObject != null) { c.gameObject.RemoveComponent(c); return; }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var c = target as Component;
            var go = c != null ? c.gameObject : target as GameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true; else if (target != null) target.dontDestroyOnLoad = true;
        }

        // The clone is placed, then its scripts get Awake and OnEnable before Instantiate returns.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = Cloner.Clone(original, null);
            var t = clone is GameObject ? ((GameObject)clone).transform : clone is Component ? ((Component)clone).transform : null;
            if (t != null) { t.position = position; t.rotation = rotation; t.gameObject.Birth(); }
            return clone;
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            var clone = Cloner.Clone(original, null);
            var go = clone is GameObject ? (GameObject)clone : clone is Component ? ((Component)clone).gameObject : null;
            if (go != null) go.Birth();
            return (T)clone;
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
