// Stand-in for UnityEngine.AndroidJavaClass (Unity's bridge to native Android code, not available here):
// nothing native runs; every call is kept in Calls so that a test can read it, and a call that expects a
// value answers the type's default (false, 0, null), unless a test's own call has set the answer of that
// native method with SetAnswer. Nothing here buys or unlocks anything.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public static readonly List<string> Calls = new List<string>();
        internal static readonly Dictionary<string, object> s_answers = new Dictionary<string, object>();
        readonly string m_className;

        public AndroidJavaClass(string className)
        {
            m_className = className;
        }

        // Only a test calls this: the native method className.methodName answers answer until Engine.Reset.
        public static void SetAnswer(string className, string methodName, object answer) => s_answers[className + "." + methodName] = answer;

        public void CallStatic(string methodName, params object[] args)
        {
            Calls.Add(m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return s_answers.TryGetValue(m_className + "." + methodName, out object answer) ? (T)answer : default(T);
        }
    }
}
