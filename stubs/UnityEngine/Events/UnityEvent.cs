// Stand-in for UnityEngine.Events UnityAction and UnityEvent (Unity engine, not available here): listeners kept in a list, Invoke calls them in order
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { foreach (UnityAction c in m_Calls.ToArray()) c(); }
    }
}
