// Stand-in for UnityEngine.GameObject (Unity engine, not available here): components, activation, tag, layer, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_dontDestroy;
        internal Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene, bool rect = false)
        {
            m_name = name;
            m_inScene = inScene;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (inScene)
                Engine.s_objects.Add(this);
        }

        public Transform transform => m_transform;

        /// <summary>
        /// Any string is accepted as a tag and any int as a layer here, whereas Unity rejects tags
        /// not defined in its tag manager and layers outside 0 to 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            m_activeSelf = value;
            Engine.Refresh(this);
        }

        public static GameObject Find(string name)
        {
            // Leading slashes are trimmed, so "/Name" matches an active object of that name
            // anywhere in the hierarchy here, while Unity then looks only at root objects.
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_destroyed || go.m_name != parts[0] || !go.activeInHierarchy || (parts.Length > 1 && go.m_transform.m_parent != null))
                    continue;
                Transform t = parts.Length > 1 ? go.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : go.m_transform;
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in req.m_types)
                    if (!r.IsAssignableFrom(type) && GetComponent(r) == null)
                        AddComponent(r);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            list.AddRange(go.m_components.Where(c => c is T && !c.m_destroyed).Cast<T>());
            foreach (Transform child in go.m_transform.m_children)
                Collect(child.m_gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                T c = t.m_gameObject.activeInHierarchy ? t.m_gameObject.GetComponent<T>() : default;
                if (c != null)
                    return c;
            }
            return default;
        }
    }
}
