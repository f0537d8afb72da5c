using System;
using System.Collections.Generic;

namespace FrameWork
{
    /// <summary>
    /// Runs its entries one after another: an entry is begun, and the next one starts when the
    /// entry's code calls NextAction. Entries added while it runs or after it is done run in turn
    /// on the next BeginAction.
    /// </summary>
    public class RunTimeSequence : IRunTime
    {
        private List<IRunTime> m_actions = new List<IRunTime>();
        private int m_index = -1;
        private bool m_running;

        public string ID { get; private set; }
        public int sort { get; private set; }
        public bool isDone { get; private set; }
        public bool isComplete { get { return isDone; } }
        public Func<bool> predicate { get { return () => isDone; } }

        public event Action onStart;
        public event Action onComplete;

        public static RunTimeSequence GetRunTime()
        {
            return new RunTimeSequence();
        }

        public void Add(IRunTime runTime)
        {
            m_actions.Add(runTime);
        }

        public void BeginAction()
        {
            if (m_running)
                return;
            m_running = true;
            isDone = false;
            onStart?.Invoke();
            Run();
        }

        public void NextAction()
        {
            if (!m_running)
                return;
            m_actions[m_index].Complete();
            Run();
        }

        private void Run()
        {
            if (m_index + 1 < m_actions.Count)
            {
                m_index++;
                m_actions[m_index].BeginAction();
            }
            else
            {
                Complete();
            }
        }

        public void Complete()
        {
            m_running = false;
            isDone = true;
            Action complete = onComplete;
            onComplete = null;
            complete?.Invoke();
        }

        /// <summary>
        /// Fires at once when the sequence is already done, else once when it gets done.
        /// </summary>
        public void OnComplete(Action callback)
        {
            if (isDone)
                callback();
            else
                onComplete += callback;
        }

        public void Clear()
        {
            m_actions.Clear();
            m_index = -1;
            m_running = false;
            onComplete = null;
        }

        public void ClearAction()
        {
            Clear();
        }

        public void Sort(int index)
        {
            sort = index;
        }
    }

    /// <summary>
    /// One step of a RunTimeSequence: runs its action when begun.
    /// </summary>
    public class RunTimeAction : IRunTime
    {
        private Action m_action;

        public RunTimeAction(Action action)
        {
            m_action = action;
        }

        public string ID { get; private set; }
        public int sort { get; private set; }
        public bool isComplete { get; private set; }
        public Func<bool> predicate { get; private set; }

        public event Action onStart;
        public event Action onComplete;

        public void BeginAction()
        {
            onStart?.Invoke();
            m_action();
        }

        public void Complete()
        {
            isComplete = true;
            onComplete?.Invoke();
        }

        public void ClearAction()
        {
            m_action = null;
        }

        public void Sort(int index)
        {
            sort = index;
        }
    }
}
