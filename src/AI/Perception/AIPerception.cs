/*
 * Keeps a shared list of sounds currently heard in the scene. AddSoundInPool appends a sound and
 * starts a coroutine that removes it once its SoundLenth in seconds has passed.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using FrameWork.HotUpdate;
using UnityEngine;
using FrameWork.UI;

namespace AI.Perception
{
    public class AIPerception : Singleton<AIPerception>
    {
        public List<SceneSoundInfo> soundPool = new List<SceneSoundInfo>();

        public void AddSoundInPool(SceneSoundInfo sceneSoundInfo)
        {
            soundPool.Add(sceneSoundInfo);
            // Each add starts its own timer, so the same instance added twice is removed once per
            // timer, one entry at a time.
            StartCoroutine(RemoveSound(sceneSoundInfo));
        }

        IEnumerator RemoveSound(SceneSoundInfo sceneSoundInfo)
        {
            yield return CoroutineUtil.WaitTime(sceneSoundInfo.SoundLenth);
            soundPool.Remove(sceneSoundInfo);
        }
    }

    /// <summary>
    /// Holds one sound's origin, radius and lifetime in seconds. The constructor leaves enable true
    /// and name empty.
    /// </summary>
    public class SceneSoundInfo
    {
        public Vector3 From;
        public float SoundRadius;
        public float SoundLenth;
        public bool enable = true;
        public string name = "";
        public SceneSoundInfo(Vector3 from, float soundRadius, float soundLenth)
        {
            From = from;
            SoundRadius = soundRadius;
            SoundLenth = soundLenth;
        }
    }
}
