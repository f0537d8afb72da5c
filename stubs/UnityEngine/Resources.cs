// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject (Unity engine, not available here): text assets from the files in
// Resources, prefabs as blank placeholder GameObjects built from plain Resources/<path>.json files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string last = Path.GetFileName(path);
            // Unity finds an asset by its path without extension among imported assets; here the
            // first file in the folder that is named path plus any extension, sorted by name, is
            // taken, and a missing folder or file gives null, as in Unity.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, last + ".*").OrderBy(f => f).FirstOrDefault() : null;
            if (file == null)
                return null;
            Type type = systemTypeInstance;
            bool asset = typeof(ScriptableObject).IsAssignableFrom(type), component = typeof(Component).IsAssignableFrom(type);
            bool prefab = !asset && file.EndsWith(".json") && (component || type == typeof(GameObject) || type == typeof(Object) && IsPrefab(Parse(file)));
            string key = path + "|" + (prefab ? "prefab" : type.FullName);
            if (!s_cache.TryGetValue(key, out Object o))
            {
                if (prefab)
                    o = MakeObject(last, Parse(file), ComponentType(Parse(file), last, type), null, 0, path.StartsWith("UI/")).gameObject;
                else if (asset)
                {
                    JsonElement json = Parse(file);
                    o = ScriptableObject.CreateInstance(ComponentType(json, last, type));
                    Apply(o, json, null, 0);
                }
                else
                    o = type == typeof(TextAsset) || type == typeof(Object) ? new TextAsset { text = File.ReadAllText(file) } : Blank(type);
                if (o != null)
                    o.name = last;
                s_cache[key] = o;
            }
            return o is GameObject go && component ? go.GetComponent(type) : o;
        }

        internal static GameObject Prefab(string name, JsonElement json) => MakeObject(name, json, ComponentType(json, name, typeof(GameObject)), null, 0).gameObject;

        static bool IsPrefab(JsonElement json) => json.ValueKind == JsonValueKind.Object && (json.TryGetProperty("component", out _) || json.TryGetProperty("fields", out _));

        /// <summary>
        /// Unity returns one of its built-in engine assets; this stub instead builds a blank object
        /// of the given type and names it after the path.
        /// </summary>
        public static Object GetBuiltinResource(Type type, string path)
        {
            Object o = Blank(type);
            o.name = path;
            return o;
        }

        /// <summary>
        /// Frees nothing and returns an operation that is already done, whereas Unity unloads
        /// unreferenced assets in the background and finishes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        /// <summary>
        /// Only forgets the cache entries that hold this object, so the next Load of its path
        /// builds a new one; the object itself is untouched and still usable, whereas Unity frees
        /// the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in s_cache.Where(p => p.Value == assetToUnload).Select(p => p.Key).ToArray())
                s_cache.Remove(key);
        }

        static JsonElement Parse(string file) => JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).RootElement;

        static Object Blank(Type type)
        {
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        // A UnityEngine.Object type by full name, else by class name, from every loaded assembly that can hold one.
        static Type FindType(string name)
        {
            if (name == null)
                return null;
            if (!s_types.TryGetValue(name, out Type found))
            {
                var all = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                    .SelectMany(a => a.GetTypes()).Where(t => typeof(Object).IsAssignableFrom(t)).ToArray();
                found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name);
                if (found != null)
                    s_types[name] = found;
            }
            return found;
        }

        // The "component" named in the json, else the class named like the file (when it fits what was asked), else what was asked.
        static Type ComponentType(JsonElement json, string last, Type asked)
        {
            Type t = FindType(json.ValueKind == JsonValueKind.Object && json.TryGetProperty("component", out JsonElement c) ? c.GetString() : null);
            bool any = asked == typeof(GameObject) || asked == typeof(Object);
            Type byName = FindType(last);
            if (t == null && byName != null && !byName.IsAbstract && (any ? typeof(Component).IsAssignableFrom(byName) : asked.IsAssignableFrom(byName)))
                t = byName;
            return t ?? (any ? null : asked);
        }

        // A blank GameObject named name (under parent) carrying a component of type (when given) and the json's "components", with the
        // json's fields applied, at the json's "localPosition" and inactive when its "active" is false; returns the component, or the
        // transform when there is no component. Prefabs under Resources/UI are UI objects (RectTransform).
        static Component MakeObject(string name, JsonElement json, Type type, Transform parent, int depth, bool ui = false)
        {
            var go = new GameObject(name, false, ui || parent is RectTransform || (type != null && typeof(RectTransform).IsAssignableFrom(type)));
            if (parent != null)
                go.transform.SetParent(parent, false);
            bool obj = json.ValueKind == JsonValueKind.Object;
            if (obj && json.TryGetProperty("tag", out JsonElement tag))
                go.tag = tag.GetString();
            Component c = type == null || type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type) ? go.transform
                : type.IsAbstract || type.IsInterface ? go.transform : go.AddComponent(type);
            var added = new List<Component>();
            if (obj && json.TryGetProperty("components", out JsonElement more))
                foreach (JsonElement n in more.EnumerateArray())
                    if (go.GetComponent(FindType(n.GetString())) == null)
                        added.Add(go.AddComponent(FindType(n.GetString())));
            if (!(c is Transform))
                Apply(c, json, go.transform, depth);
            foreach (Component a in added)
                Apply(a, default, go.transform, depth);
            if (obj && json.TryGetProperty("localPosition", out JsonElement position))
                go.transform.localPosition = (Vector3)Value(typeof(Vector3), position, name, null, depth);
            if (obj && json.TryGetProperty("active", out JsonElement active))
                go.SetActive(active.GetBoolean());
            return c;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
                        yield return f;
        }

        static bool IsUnityRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // Applies json's "fields" to a component or asset; then a component's serialized fields still null get blank children (GameObject/Component), empty
        // arrays and lists, or new [Serializable] objects, as Unity never leaves them null; a field the json gives as null stays null.
        static void Apply(object target, JsonElement json, Transform owner, int depth)
        {
            JsonElement values = default;
            bool given = json.ValueKind == JsonValueKind.Object && json.TryGetProperty("fields", out values);
            if (given)
                ApplyFields(target, values, owner, depth);
            if (owner == null || depth > 3)
                return;
            foreach (FieldInfo f in Serialized(target.GetType()))
                if (f.GetValue(target) == null && !(given && values.TryGetProperty(f.Name, out _)))
                {
                    Type e = ElementType(f.FieldType);
                    if (typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(Transform).IsAssignableFrom(f.FieldType) && owner.gameObject.GetComponent(f.FieldType) != null)
                        f.SetValue(target, owner.gameObject.GetComponent(f.FieldType));
                    else if (IsUnityRef(f.FieldType) && !f.FieldType.IsAbstract)
                        f.SetValue(target, Ref(MakeObject(f.Name, default, f.FieldType, owner, depth + 1), f.FieldType));
                    else if (e != null)
                        f.SetValue(target, Sequence(f.FieldType, e, new object[0]));
                    else if (f.FieldType.IsClass && f.FieldType != typeof(string) && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(target, Activator.CreateInstance(f.FieldType, true));
                }
        }

        static void ApplyFields(object target, JsonElement values, Transform owner, int depth)
        {
            var fields = Serialized(target.GetType()).ToArray();
            foreach (JsonProperty p in values.EnumerateObject())
            {
                FieldInfo f = fields.FirstOrDefault(x => x.Name == p.Name);
                if (f != null)
                    f.SetValue(target, Value(f.FieldType, p.Value, p.Name, owner, depth));
            }
        }

        static object Ref(Component c, Type type) => type == typeof(GameObject) ? c.gameObject : type.IsInstanceOfType(c) ? c : null;

        static object Value(Type type, JsonElement v, string name, Transform owner, int depth)
        {
            if (v.ValueKind == JsonValueKind.Null)
                return null;
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool))
                return v.GetBoolean();
            if (type.IsPrimitive)
                return Convert.ChangeType(v.GetDouble(), type);
            if (IsUnityRef(type))
            {
                // A string is the path of an object made earlier in this prefab, from its root ("" is the root itself).
                Transform found = v.ValueKind != JsonValueKind.String ? null : v.GetString() == "" ? owner?.root : owner?.root.Find(v.GetString());
                if (found != null)
                    return Ref(found.gameObject.GetComponent(type == typeof(GameObject) ? typeof(Transform) : type), type);
                Type t = FindType(v.TryGetProperty("component", out JsonElement c) ? c.GetString() : null) ?? type;
                return owner == null ? null : Ref(MakeObject(name, v, t, owner, depth + 1), type);
            }
            Type e = ElementType(type);
            if (e != null)
            {
                var items = v.ValueKind == JsonValueKind.Number
                    ? Enumerable.Range(0, v.GetInt32()).Select(i => owner == null ? null : Ref(MakeObject(name + i, default, e, owner, depth + 1), e))
                    : v.EnumerateArray().Select((x, i) => Value(e, x, name + i, owner, depth));
                return Sequence(type, e, items.ToArray());
            }
            object o = Activator.CreateInstance(type, true);
            ApplyFields(o, v, owner, depth);
            return o;
        }

        static object Sequence(Type type, Type element, object[] items)
        {
            var array = Array.CreateInstance(element, items.Length);
            Array.Copy(items, array, items.Length);
            return type.IsArray ? array : Activator.CreateInstance(type, array);
        }
    }
}
