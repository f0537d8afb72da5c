// Stand-in for UnityEngine.AndroidJavaClass (Unity's bridge to native Android code, not available here):
// nothing native runs; every call is kept in Calls so that a test can read it, and a call that expects a
// value answers the type's default (false, 0, null).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string m_className;

        public AndroidJavaClass(string className)
        {
            m_className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Calls.Add(m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }
    }
}
