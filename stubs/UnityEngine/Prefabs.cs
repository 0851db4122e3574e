// Stand-in for the Unity engine's prefab and scene loading: GameObject trees built from the plain JSON form (a prefab file, or a scene's start list).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal sealed class Prefabs
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly string file;
        readonly bool asset;
        readonly List<GameObject> roots = new List<GameObject>();
        // Each component built, with its "fields" from the file (or none).
        readonly List<KeyValuePair<Component, JsonElement>> built = new List<KeyValuePair<Component, JsonElement>>();

        Prefabs(string file, bool asset) { this.file = file; this.asset = asset; }

        // A prefab is a template: an asset outside the scene, never awoken itself.
        internal static GameObject LoadPrefab(string file)
        {
            var p = new Prefabs(file, true);
            return p.Read(root => p.Build(root, null)) ? p.roots[0] : null;
        }

        // A scene's roots are built with all their fields, then awoken in order.
        internal static void LoadScene(string file)
        {
            var p = new Prefabs(file, false);
            if (p.Read(root => { foreach (var e in root.GetProperty("roots").EnumerateArray()) p.Build(e, null); }))
                foreach (var go in p.roots) go.Birth();
        }

        bool Read(Action<JsonElement> build)
        {
            try
            {
                var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
                using (var doc = JsonDocument.Parse(File.ReadAllText(file), options))
                {
                    build(doc.RootElement);
                    Finish();
                }
                return true;
            }
            catch (Exception e) { Debug.LogError(file + ": " + e.Message); return false; }
        }

        GameObject Build(JsonElement e, Transform parent)
        {
            var go = new GameObject(e.GetProperty("name").GetString(), asset);
            if (parent == null) roots.Add(go); else go.transform.SetParent(parent, false);
            JsonElement v;
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (e.TryGetProperty("active", out v)) go.activeSelfValue = v.GetBoolean();
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Value(v, typeof(Vector3), go, "position");
            if (e.TryGetProperty("localScale", out v)) go.transform.localScale = (Vector3)Value(v, typeof(Vector3), go, "localScale");
            if (e.TryGetProperty("components", out v))
                foreach (var c in v.EnumerateArray())
                {
                    var name = c.GetProperty("type").GetString();
                    var type = FindType(name);
                    if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError(string.Format("{0}: no component type {1}", file, name)); continue; }
                    JsonElement fields;
                    c.TryGetProperty("fields", out fields);
                    built.Add(new KeyValuePair<Component, JsonElement>(type == typeof(Transform) ? go.transform : go.AddComponent(type, false), fields));
                }
            foreach (var c in go.components.ToArray())
                foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    if (go.GetComponent(r.requiredType) == null) built.Add(new KeyValuePair<Component, JsonElement>(go.AddComponent(r.requiredType, false), default(JsonElement)));
            if (e.TryGetProperty("children", out v))
                foreach (var c in v.EnumerateArray()) Build(c, go.transform);
            return go;
        }

        // Field values once every object exists (references go by path), then Unity's defaults and the placeholders for what is left out.
        void Finish()
        {
            foreach (var p in built.ToArray())
                if (p.Value.ValueKind == JsonValueKind.Object)
                    foreach (var f in p.Value.EnumerateObject()) Set(p.Key, f.Name, f.Value, p.Key.gameObject);
            for (int i = 0; i < built.Count; i++)
            {
                var c = built[i].Key;
                if (!Engine(c.GetType())) Defaults(c, c.GetType(), built[i].Value, c.gameObject, 0);
            }
        }

        // A field by its C# name, public or not; on engine classes a property with a setter.
        void Set(object target, string name, JsonElement v, GameObject owner)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Members);
                if (f != null) { f.SetValue(target, Value(v, f.FieldType, owner, name)); return; }
                var p = t.GetProperty(name, Members);
                // Unity's serialization fills only fields and never calls property setters, but
                // here a writable property is set when no field of that name exists.
                if (p != null && p.CanWrite) { p.SetValue(target, Value(v, p.PropertyType, owner, name)); return; }
            }
            Debug.LogError(string.Format("{0}: {1} has no field {2}", file, target.GetType().Name, name));
        }

        object Value(JsonElement v, Type t, GameObject owner, string name)
        {
            JsonElement x;
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) return new Vector2(Num(v, "x"), Num(v, "y"));
            if (t == typeof(Vector3)) return new Vector3(Num(v, "x"), Num(v, "y"), Num(v, "z"));
            if (t == typeof(Color)) return new Color(Num(v, "r"), Num(v, "g"), Num(v, "b"), Num(v, "a", 1f));
            if (t == typeof(Rect)) return new Rect(Num(v, "x"), Num(v, "y"), Num(v, "width"), Num(v, "height"));
            if (typeof(UnityEvent).IsAssignableFrom(t)) return Event(v, t, owner);
            var element = Element(t);
            if (element != null)
            {
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array) foreach (var e in v.EnumerateArray()) items.Add(Value(e, element, owner, name + items.Count));
                else for (int i = 0, n = v.GetProperty("length").GetInt32(); i < n; i++) items.Add(Blank(element, owner, name + i, 0, true));
                return Collection(t, element, items);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.ValueKind == JsonValueKind.String && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Resources.Blank(t, v.GetString());
                if (v.TryGetProperty("ref", out x)) return Ref(Find(x.GetString()), t, x.GetString());
                if (v.TryGetProperty("prefab", out x)) return Resources.Load(x.GetString(), t);
                throw new FormatException(name + ": a reference is {\"ref\": path} or {\"prefab\": path}");
            }
            var o = New(t);
            var fields = v.TryGetProperty("fields", out x) ? x : v;
            foreach (var f in fields.EnumerateObject()) Set(o, f.Name, f.Value, owner);
            Defaults(o, t, fields, owner, 1);
            return o;
        }

        static float Num(JsonElement v, string key, float otherwise = 0f) { JsonElement x; return v.TryGetProperty(key, out x) ? (float)x.GetDouble() : otherwise; }
        static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null; }

        static object Collection(Type t, Type element, List<object> items)
        {
            if (t.IsArray)
            {
                var a = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var item in items) list.Add(item);
            return list;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // A prefab's paths start at its root ("" = the root); a scene's start with a root's name.
        GameObject Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var root in roots)
            {
                var t = asset ? (path.Length == 0 ? root.transform : root.transform.Find(path)) : root.name != parts[0] ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        Object Ref(GameObject go, Type t, string path)
        {
            Object o = go == null ? null : t == typeof(GameObject) ? go : go.GetComponent(t);
            if (o == null) Debug.LogError(string.Format("{0}: no {1} at '{2}'", file, t.Name, path));
            return o;
        }

        // A Button's onClick: persistent calls on a component (or "GameObject") of the object at a path, with an optional argument.
        object Event(JsonElement v, Type t, GameObject owner)
        {
            var e = (UnityEvent)Activator.CreateInstance(t, true);
            foreach (var c in v.EnumerateArray())
            {
                var go = Find(c.GetProperty("target").GetString());
                var component = c.GetProperty("component").GetString();
                var type = FindType(component);
                var call = new PersistentCall { method = c.GetProperty("method").GetString() };
                call.target = go == null ? null : component == "GameObject" ? go : type == null ? null : go.GetComponent(type);
                if (call.target == null) Debug.LogError(string.Format("{0}: no {1} at '{2}' for onClick", file, component, c.GetProperty("target").GetString()));
                JsonElement arg;
                if (c.TryGetProperty("arg", out arg) && call.target != null)
                {
                    var m = PersistentCall.Method(call.target.GetType(), call.method, 1);
                    call.hasArg = true;
                    call.arg = m == null ? null : Value(arg, m.GetParameters()[0].ParameterType, owner, call.method);
                }
                e.persistent.Add(call);
            }
            return e;
        }

        // What Unity gives a serialized field left out: "" for strings, empty arrays and lists, a new plain serializable object;
        // a game component of the field's type on the object or its children, else null; placeholders for other references.
        void Defaults(object target, Type type, JsonElement given, GameObject owner, int depth)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Members))
                {
                    JsonElement x;
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        || !Cloner.Serializable(f.FieldType) || given.ValueKind == JsonValueKind.Object && given.TryGetProperty(f.Name, out x) || f.GetValue(target) != null) continue;
                    // Unity leaves an unassigned reference to a game component null, but here the
                    // first component of that type on the owner or its children is used.
                    f.SetValue(target, typeof(Component).IsAssignableFrom(f.FieldType) && !Engine(f.FieldType) ? InChildren(owner, f.FieldType) : Blank(f.FieldType, owner, f.Name, depth, false));
                }
        }

        // A GameObject or Transform is the descendant named after the field, else a new blank child of that name; an engine component is
        // the one on such a child, else (for a single field) on the object or its children, else a new child carrying it; art is blank.
        object Blank(Type t, GameObject owner, string name, int depth, bool element)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            var e = Element(t);
            if (e != null) return Collection(t, e, new List<object>());
            // Unity leaves an unassigned GameObject or Transform field null, but here it becomes
            // the descendant named after the field, or a new child of that name under the owner.
            if (t == typeof(GameObject) || t == typeof(Transform))
            {
                var found = Named(owner.transform, name) ?? NewChild(owner, name);
                return t == typeof(GameObject) ? (object)found.gameObject : found;
            }
            // Unity leaves an unassigned component field null, but here it takes a component from
            // a child named after the field, or one in the owner's tree, or else a new child
            // carrying a new component, which is added to built so it gets defaults as well.
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var named = Named(owner.transform, name);
                var c = named == null ? null : named.gameObject.GetComponent(t);
                if (c == null && !element) c = InChildren(owner, t);
                if (c == null)
                {
                    c = NewChild(owner, name).gameObject.AddComponent(t, false);
                    built.Add(new KeyValuePair<Component, JsonElement>(c, default(JsonElement)));
                }
                return c;
            }
            // Unity leaves an unassigned asset reference null, but here Resources.Blank supplies a
            // placeholder named after the field.
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Blank(t, name);
            if (depth >= 7 || t.IsAbstract || t.IsInterface || !t.IsDefined(typeof(SerializableAttribute), false)) return null;
            var o = New(t);
            Defaults(o, t, default(JsonElement), owner, depth + 1);
            return o;
        }

        static Component InChildren(GameObject go, Type t) { return go.GetComponentsInChildren<Component>(true).FirstOrDefault(t.IsInstanceOfType); }

        static Transform Named(Transform t, string name)
        {
            foreach (var child in t.children)
            {
                var found = child.name == name ? child : Named(child, name);
                if (found != null) return found;
            }
            return null;
        }

        Transform NewChild(GameObject owner, string name)
        {
            var go = new GameObject(name, asset);
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }

        static bool Engine(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        // A game class by its full name, an engine class by its short name.
        internal static Type FindType(string name)
        {
            var stubs = typeof(Object).Assembly;
            return Type.GetType(name + ", Assembly-CSharp") ?? stubs.GetType(name) ?? stubs.GetType("UnityEngine." + name) ?? stubs.GetType("UnityEngine.UI." + name);
        }
    }
}
