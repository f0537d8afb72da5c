using System;
using FrameWork;

namespace SDK
{
    /// <summary>
    /// Receives the native SDK's answers ("true"/"false") and hands them to the registered callbacks.
    /// </summary>
    public class UACommunication : Singleton<UACommunication>
    {
        private event Action<string> m_onIsAdCache;
        private event Action<string> m_onReward;

        public void AddIsAdCache(Action<string> callBack)
        {
            m_onIsAdCache += callBack;
        }

        public void AddReward(Action<string> callBack)
        {
            m_onReward += callBack;
        }

        public void RemoveReward(Action<string> callBack)
        {
            m_onReward -= callBack;
        }

        //native callback
        public void IsAdCache(string result)
        {
            m_onIsAdCache?.Invoke(result);
        }

        //native callback
        public void Reward(string result)
        {
            m_onReward?.Invoke(result);
        }
    }
}
