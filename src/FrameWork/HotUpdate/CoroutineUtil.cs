using UnityEngine;

namespace FrameWork.HotUpdate
{
    public static class CoroutineUtil
    {
        public static WaitForSeconds WaitTime(float seconds)
        {
            return new WaitForSeconds(seconds);
        }
    }
}
