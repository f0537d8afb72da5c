// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine, not available here): the part of a GameObject, enabled state.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject?.m_transform;

        public override string name { get => m_gameObject?.name; set => m_gameObject.name = value; }

        public string tag => m_gameObject.tag;

        public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken, m_started, m_onEnabled;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (m_gameObject != null)
                    Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }
}
