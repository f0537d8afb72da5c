using System.Collections;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Plain singleton made on first use. It has no frame of its own, so its coroutines run on GamePlay.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T m_instance;
        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new T();
                }
                return m_instance;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return GamePlay.Instance.StartCoroutine(routine);
        }
    }

    /// <summary>
    /// Component singleton: the instance is the one that woke last, else a new object carrying T.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T m_instance;
        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return m_instance;
            }
        }

        protected virtual void Awake()
        {
            m_instance = this as T;
        }
    }
}
