// Stand-in for the copying that UnityEngine.Object.Instantiate does (Unity engine, not available here): clones a whole hierarchy,
// copies every component's fields and points references into the source hierarchy at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, map);
            clone.m_name = src.m_name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && (!(c is Transform) || c is RectTransform))
                    CopyFields(c, pair.Value, map, 0, false);
            Transform t = clone.m_transform, st = src.m_transform;
            if (parent != null)
                t.Attach(parent, false);
            if (parent == null || worldStays)
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            if (parent == null || parent.m_gameObject.m_inScene)
            {
                Engine.Register(clone);
                Engine.Refresh(clone);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.m_transform;
            var go = new GameObject(src.m_name, false, st is RectTransform) { m_activeSelf = src.m_activeSelf, tag = src.tag, layer = src.layer };
            map[src] = go;
            map[st] = go.m_transform;
            go.m_transform.localPosition = st.localPosition;
            go.m_transform.localRotation = st.localRotation;
            go.m_transform.localScale = st.localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                if (copy is Behaviour b)
                    b.m_enabled = ((Behaviour)c).m_enabled;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_children)
            {
                Transform ct = CloneTree(child.m_gameObject, map).m_transform;
                ct.m_parent = go.m_transform;
                go.m_transform.m_children.Add(ct);
            }
            return go;
        }

        static bool Infrastructure(Type t) => t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);

        // Copies every instance field (delegates, and readonly ones unless asked, keep what the constructor gave); Unity objects in the
        // map are replaced by their clones, collections are copied, and serialized [Serializable] plain objects are copied deeply.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth, bool withReadonly)
        {
            for (Type t = src.GetType(); !Infrastructure(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Unity's Instantiate copies only serialized fields. A private field without
                    // SerializeField, or a field of a type Unity does not serialize such as a
                    // Dictionary, therefore starts at its initializer value in a Unity clone. This
                    // stub copies those fields too, and a plain object held in them is shared
                    // rather than copied.
                    if ((f.IsInitOnly && !withReadonly) || typeof(Delegate).IsAssignableFrom(f.FieldType) || (f.IsNotSerialized && t.Assembly == typeof(Object).Assembly))
                        continue;
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized;
                    f.SetValue(dst, Remap(f.GetValue(src), serialized, map, depth));
                }
        }

        static object Remap(object value, bool deep, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var array = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < array.Length; i++)
                            array.SetValue(Remap(a.GetValue(i), deep, map, depth), i);
                    return array;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(Remap(item, deep, map, depth));
                return list;
            }
            if (deep && depth < 10 && type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !(type.Namespace ?? "").StartsWith("System"))
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                object copy = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, depth + 1, ctor == null);
                return copy;
            }
            return value;
        }
    }
}
