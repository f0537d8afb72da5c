// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil, CustomYieldInstruction,
// Coroutine and AsyncOperation (Unity engine, not available here); Engine resumes the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) => m_seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_seconds;
        double m_until = -1;

        public WaitForSecondsRealtime(float time) => m_seconds = time;

        public override bool keepWaiting
        {
            get
            {
                // The end time is read from Time.s_unscaledTime here, whereas Unity's
                // WaitForSecondsRealtime measures against Time.realtimeSinceStartup.
                if (m_until < 0)
                    m_until = Time.s_unscaledTime + m_seconds - 1e-6;
                bool wait = Time.s_unscaledTime < m_until;
                if (!wait)
                    m_until = -1;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate) => m_predicate = predicate;

        public override bool keepWaiting => !m_predicate();
    }

    /// <summary>
    /// Only isDone is modelled here; Unity's AsyncOperation also reports progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done, m_endOfFrame;
        int m_frame;
        double m_time;
        Coroutine m_waitFor;
        AsyncOperation m_op;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal void Clear()
        {
            m_endOfFrame = false;
            m_frame = 0;
            m_time = 0;
            m_waitFor = null;
            m_op = null;
        }

        internal void Wait(object y)
        {
            m_frame = Time.frameCount + 1;
            if (y is WaitForSeconds ws)
                m_time = Time.s_time + ws.m_seconds - 1e-6;
            m_endOfFrame = y is WaitForEndOfFrame;
            m_waitFor = y as Coroutine;
            m_op = y as AsyncOperation;
        }

        internal bool Ready() => m_waitFor != null ? m_waitFor.m_done : m_op != null ? m_op.isDone : Time.frameCount >= m_frame && Time.s_time >= m_time;
    }
}
