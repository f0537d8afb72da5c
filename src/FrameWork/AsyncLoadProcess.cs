using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// One loading step; a coroutine that yields it waits until SetComplete.
    /// </summary>
    public class AsyncLoadProcess : CustomYieldInstruction
    {
        public bool IsDone { get; set; }

        public override bool keepWaiting
        {
            get
            {
                return !IsDone;
            }
        }

        public void SetComplete()
        {
            IsDone = true;
        }
    }
}
