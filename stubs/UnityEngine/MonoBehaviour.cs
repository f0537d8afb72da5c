// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not available here): coroutines and Invoke; the lifecycle is driven by Engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);

        public void StopAllCoroutines()
        {
            // Off the main thread this stub does nothing, where Unity throws.
            if (System.Threading.Thread.CurrentThread == Engine.s_mainThread)
                Engine.StopCoroutinesOf(this);
        }

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }
}
