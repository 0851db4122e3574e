// Stand-in for the Unity engine's cloning behind Instantiate: copies a GameObject tree with its components and their serialized field values; the caller then brings the clone to life.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var component = original as Component;
            var go = component != null ? component.gameObject : original as GameObject;
            if (go == null) return original.ShallowCopy();
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(go, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            root.name = go.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            return component != null ? map[component] : root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelf };
            map[source] = clone;
            Transform from = source.transform, to = clone.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            map[from] = to;
            foreach (var c in source.components)
                if (!(c is Transform))
                {
                    var copy = clone.AddComponent(c.GetType(), false);
                    if (c is Behaviour) ((Behaviour)copy).enabledValue = ((Behaviour)c).enabledValue;
                    map[c] = copy;
                }
            foreach (var child in from.children)
                CloneTree(child.gameObject, map).transform.SetParent(to, false);
            return clone;
        }

        // Engine types copy all their state; game types copy what Unity serializes: public or [SerializeField] fields of serializable types.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (; type != null && type != typeof(Object) && type != typeof(Component) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
                }
            }
        }

        internal static bool Serializable(Type t)
        {
            // Arrays of arrays and lists of lists count as serializable here, so they get copied,
            // while Unity's serializer skips nested collections like these.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t));
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            var o = value as Object;
            if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            var array = value as Array;
            if (array != null)
            {
                var element = array.GetType().GetElementType();
                var copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), element, map, depth), i);
                return copy;
            }
            var list = value as IList;
            if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Copy(item, null, map, depth));
                return copy;
            }
            // A plain object nested past seven levels becomes null here; Unity's serializer stops
            // at a depth of ten levels instead.
            if (depth >= 7) return null;
            var instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, value.GetType(), map, depth + 1);
            return instance;
        }
    }
}
