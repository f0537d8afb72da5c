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

        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = Q.Norm(value); }

        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 localEulerAngles { get => Q.ToEuler(m_localRotation); set => m_localRotation = Q.Euler(value); }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : Q.Mul(m_parent.rotation, m_localRotation);
            set => m_localRotation = Q.Norm(m_parent == null ? value : Q.Mul(Q.Inv(m_parent.rotation), value));
        }

        public Vector3 eulerAngles { get => Q.ToEuler(rotation); set => rotation = Q.Euler(value); }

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

        public Vector3 forward => Q.Rot(rotation, new Vector3(0, 0, 1));

        public Transform parent { get => m_parent; set => SetParent(value, true); }

        public Transform root => m_parent == null ? this : m_parent.root;

        public int childCount => m_children.Count;

        public Transform GetChild(int index) => m_children[index];

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_localPosition + Q.Rot(m_localRotation, new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z));
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null)
                p = m_parent.InverseTransformPoint(p);
            Vector3 v = Q.Rot(Q.Inv(m_localRotation), p - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 TransformDirection(Vector3 d) => Q.Rot(rotation, d);

        internal Vector3 InverseTransformDirection(Vector3 d) => Q.Rot(Q.Inv(rotation), d);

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
                rotation = Q.Look(d, new Vector3(0, 1, 0));
        }

        public void Rotate(Vector3 eulers) => localRotation = Q.Mul(m_localRotation, Q.Euler(eulers));

    }

    public class RectTransform : Transform
    {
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

    // Quaternion maths that Transform needs (Unity's order: z, then x, then y).
    static class Q
    {
        public static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Quaternion Inv(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Norm(Quaternion q)
        {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-6f ? new Quaternion(0, 0, 0, 1) : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Vector3 Rot(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
        }

        static Quaternion Axis(float deg, int axis)
        {
            double h = deg * Math.PI / 360;
            float s = (float)Math.Sin(h), c = (float)Math.Cos(h);
            return new Quaternion(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0, c);
        }

        public static Quaternion Euler(Vector3 e) => Mul(Mul(Axis(e.y, 1), Axis(e.x, 0)), Axis(e.z, 2));

        public static Vector3 ToEuler(Quaternion q)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double m12 = 2 * (y * z - w * x);
            double ex, ey, ez;
            if (Math.Abs(m12) > 0.99999)
            {
                ex = -Math.Sign(m12) * Math.PI / 2;
                ey = Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                ez = 0;
            }
            else
            {
                ex = Math.Asin(-m12);
                ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
            }
            return new Vector3(Deg(ex), Deg(ey), Deg(ez));
        }

        static float Deg(double r)
        {
            double d = r * 180 / Math.PI % 360;
            return (float)(d < 0 ? d + 360 : d);
        }

        public static Quaternion Look(Vector3 forward, Vector3 up)
        {
            Vector3 f = Unit(forward), r = Unit(Cross(up, f));
            if (r.x == 0 && r.y == 0 && r.z == 0)
                r = Unit(Cross(Math.Abs(f.z) < 0.9f ? new Vector3(0, 0, 1) : new Vector3(1, 0, 0), f));
            Vector3 u = Cross(f, r);
            double m00 = r.x, m11 = u.y, m22 = f.z, t = m00 + m11 + m22;
            double qx, qy, qz, qw;
            if (t > 0)
            {
                double s = Math.Sqrt(t + 1) * 2;
                qw = 0.25 * s; qx = (u.z - f.y) / s; qy = (f.x - r.z) / s; qz = (r.y - u.x) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
                qw = (u.z - f.y) / s; qx = 0.25 * s; qy = (u.x + r.y) / s; qz = (f.x + r.z) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
                qw = (f.x - r.z) / s; qx = (u.x + r.y) / s; qy = 0.25 * s; qz = (f.y + u.z) / s;
            }
            else
            {
                double s = Math.Sqrt(1 + m22 - m00 - m11) * 2;
                qw = (r.y - u.x) / s; qx = (f.x + r.z) / s; qy = (f.y + u.z) / s; qz = 0.25 * s;
            }
            return Norm(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        static Vector3 Unit(Vector3 v)
        {
            float n = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return n < 1e-6f ? new Vector3(0, 0, 0) : new Vector3(v.x / n, v.y / n, v.z / n);
        }
    }
}
