using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Reuses instances of one prefab; returned objects are kept inactive until taken again.
    /// </summary>
    public class ObjectPool<T> where T : Component, IPoolObject
    {
        private T m_prefab;
        private List<T> m_pool = new List<T>();

        public ObjectPool(T prefab)
        {
            m_prefab = prefab;
        }

        public T GetObject(Transform parent)
        {
            // Objects that went with their scene are dropped.
            m_pool.RemoveAll(obj => obj == null);
            if (m_pool.Count == 0)
            {
                return Object.Instantiate(m_prefab, parent);
            }
            T obj = m_pool[m_pool.Count - 1];
            m_pool.RemoveAt(m_pool.Count - 1);
            obj.transform.SetParent(parent, false);
            return obj;
        }

        public void ReturnObject(T obj)
        {
            obj.gameObject.SetActive(false);
            if (!m_pool.Contains(obj))
            {
                m_pool.Add(obj);
            }
        }
    }
}
