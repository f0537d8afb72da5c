using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// A cut-scene (prefab AnimatorPrefab/&lt;key&gt;): Play runs it for length seconds of game time,
    /// then the OnComplete callbacks fire.
    /// </summary>
    public class AnimatorObject : MonoBehaviour
    {
        /// <summary>
        /// Keys of the cut-scenes finished since the level (re)started.
        /// </summary>
        public static List<string> finishAnimator = new List<string>();

        public string key;
        public bool autoKill;
        public float length;

        private event Action m_onComplete;

        public void OnComplete(Action callback)
        {
            m_onComplete += callback;
        }

        public void Play()
        {
            StartCoroutine(Playing());
        }

        IEnumerator Playing()
        {
            yield return new WaitForSeconds(length);
            m_onComplete?.Invoke();
        }
    }
}
