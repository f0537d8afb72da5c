// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform (Unity engine, not available here): the hierarchy and its position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition;
        Quaternion m_localRotation = new Quaternion(0, 0, 0, 1);
        Vector3 m_localScale = new Vector3(1, 1, 1);

        internal Transform() { }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }

        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value.normalized; }

        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = (m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value).normalized;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>
        /// Multiplies the local scales of the chain axis by axis and ignores rotations, which
        /// Unity's lossyScale takes into account.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_localScale;
                for (Transform p = m_parent; p != null; p = p.m_parent)
                    s = new Vector3(s.x * p.m_localScale.x, s.y * p.m_localScale.y, s.z * p.m_localScale.z);
                return s;
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public Transform parent { get => m_parent; set => SetParent(value, true); }

        public Transform root => m_parent == null ? this : m_parent.root;

        public int childCount => m_children.Count;

        public Transform GetChild(int index) => m_children[index];

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_localPosition + m_localRotation * new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null)
                p = m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        internal Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
                return;
            Attach(p, worldPositionStays);
            if (p != null && p.m_gameObject.m_inScene && !m_gameObject.m_inScene)
                Engine.Register(m_gameObject);
            Engine.Refresh(m_gameObject);
        }

        internal void Attach(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_children.Find(c => c.m_gameObject.m_name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void SetAsLastSibling()
        {
            if (m_parent == null)
                return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Add(this);
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.x != 0 || d.y != 0 || d.z != 0)
                rotation = Quaternion.LookRotation(d, new Vector3(0, 1, 0));
        }

        public void Rotate(Vector3 eulers) => localRotation = m_localRotation * Quaternion.Euler(eulers);

    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Kept apart from localPosition and the anchors: unlike Unity, setting anchoredPosition or
        /// sizeDelta moves or resizes nothing else, and only anchoredPosition3D touches
        /// localPosition, through its z.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z);
            set
            {
                anchoredPosition = new Vector2(value.x, value.y);
                localPosition = new Vector3(localPosition.x, localPosition.y, value.z);
            }
        }
    }
}
