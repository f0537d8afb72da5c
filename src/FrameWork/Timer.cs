/*
 * Counts down, subscribing Update to GamePlay.OnGameUpdate in Start and unsubscribing in Pause.
 * m_isRunning keeps it from subscribing twice. On reaching zero the timer pauses itself before
 * raising OnComplete, so a handler can call Restart or Start again.
 */
using System;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Countdown in scaled seconds, ticked by GamePlay.OnGameUpdate while running. A time of -1 means
    /// no limit: it never completes.
    /// </summary>
    public class Timer
    {
        private float m_defaultTime;
        private float m_time;
        private bool m_isRunning;
        public event Action OnComplete;

        public Timer(float time)
        {
            SetDefaultTime(time);
        }

        /// <summary>
        /// Also resets the time left.
        /// </summary>
        public void SetDefaultTime(float time)
        {
            m_defaultTime = time;
            m_time = time;
        }

        public void Start()
        {
            if (!m_isRunning)
            {
                m_isRunning = true;
                GamePlay.Instance.OnGameUpdate += Update;
            }
        }

        public void Pause()
        {
            if (m_isRunning)
            {
                m_isRunning = false;
                GamePlay.Instance.OnGameUpdate -= Update;
            }
        }

        public void Restart()
        {
            m_time = m_defaultTime;
            Start();
        }

        public void Dispose()
        {
            Pause();
            // Dispose drops the handlers as well as stopping the timer, so a later Start runs
            // silently.
            OnComplete = null;
        }

        private void Update()
        {
            // A negative default keeps the timer subscribed but frozen.
            if (m_defaultTime < 0)
                return;
            m_time -= Time.deltaTime;
            // Using <= 0 catches overshoot: with 0.05 left and a deltaTime of 0.1, m_time becomes
            // -0.05 and the timer completes.
            if (m_time <= 0)
            {
                Pause();
                OnComplete?.Invoke();
            }
        }
    }
}
