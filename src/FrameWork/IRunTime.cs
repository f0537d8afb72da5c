/*
 * Contract for an identified, sortable unit of work with a Func<bool> predicate, begin, complete
 * and clear actions, and start and complete events.
 */
using System;

namespace FrameWork
{
    public interface IRunTime
    {
        string ID { get; }

        int sort { get; }

        bool isComplete { get; }

        Func<bool> predicate { get; }

        void BeginAction();

        void Complete();

        void ClearAction();

        void Sort(int index);

        event Action onStart;

        event Action onComplete;
    }
}
