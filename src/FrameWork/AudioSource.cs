/*
 * Wraps Unity's AudioSource so that every instance is registered by ID in a static lookup. Its
 * volume follows AudioController's music or sound setting, depending on type. Registration and the
 * volume subscription happen in Awake and are undone in OnDestroy, and Start applies the volume
 * again along with mute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// 音频播放器
    /// </summary>
    [RequireComponent(typeof(UnityEngine.AudioSource))]
    public class AudioSource : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances. Dictionary.Add throws on a duplicate key, so two live sources
        /// with the same explicit ID fail in Awake.
        /// </summary>
        public static Dictionary<string, AudioSource> audioDic = new Dictionary<string, AudioSource>();

        public UnityEngine.AudioSource audioSource;
        public string ID;
        public AudioType type;

        public event Action onComplete;

        private void Awake()
        {
            audioSource = GetComponent<UnityEngine.AudioSource>();

            if (string.IsNullOrEmpty(ID))
            {
                // An unset ID falls back to the GameObject's instance id, which keeps automatic
                // keys distinct.
                ID = gameObject.GetInstanceID().ToString();
            }

            audioDic.Add(ID, this);

            // Volume follows the setting of the source's type (music or sound), here and on each
            // volume change of that type.
            audioSource.volume = type == AudioType.Music ? Singleton<AudioController>.Instance.musicVolume : Singleton<AudioController>.Instance.soundVolume;
            Singleton<AudioController>.Instance.onVolumeChanged += OnVolumeChanged;
        }

        private void OnDestroy()
        {
            Singleton<AudioController>.Instance.onVolumeChanged -= OnVolumeChanged;
            audioDic.Remove(ID);
        }

        private void OnVolumeChanged(AudioType arg1, float arg2)
        {
            if (arg1 == type)
                audioSource.volume = arg2;
        }

        /// <summary>
        /// Reapplies volume once AudioController is sure to be initialised and sets mute. Mute is
        /// only read here, so later mute changes do not reach this source.
        /// </summary>
        private void Start()
        {
            if (type == AudioType.Music)
            {
                audioSource.volume = Singleton<AudioController>.Instance.musicVolume;
            }
            else if (type == AudioType.Sound)
            {
                audioSource.volume = Singleton<AudioController>.Instance.soundVolume;
            }

            audioSource.mute = Singleton<AudioController>.Instance.mute;
        }

        /// <summary>
        /// Appends to the event, so repeated calls pile up callbacks.
        /// </summary>
        public void OnComplete(Action callback)
        {
            onComplete += callback;
        }
    }
}
