using System;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Plays the clips Resources/Audio/&lt;AudioName&gt;: the background music on one looping source,
    /// one-shot sounds on sources of their own that go when the clip ends, or a clip on a given
    /// source. Volume follows the settings page's switches.
    /// </summary>
    public class AudioController : Singleton<AudioController>
    {
        private AudioSource m_music;

        public event Action<AudioType, float> onVolumeChanged;

        public float musicVolume { get { return PlayerPrefs.GetInt(ConstKey.MUSIC_KEY, 1); } }

        public float soundVolume { get { return PlayerPrefs.GetInt(ConstKey.SOUND_KEY, 1); } }

        public bool mute { get { return PlayerPrefs.GetInt(ConstKey.Music_Mute, 0) == 1; } }

        /// <summary>
        /// The settings page's switch: kept under the ConstKey key, and the playing sources follow.
        /// </summary>
        public void SetVolume(AudioType type, int volume)
        {
            PlayerPrefs.SetInt(type == AudioType.Music ? ConstKey.MUSIC_KEY : ConstKey.SOUND_KEY, volume);
            onVolumeChanged?.Invoke(type, volume);
        }

        public void Play(AudioName name)
        {
            if (m_music == null)
            {
                m_music = CreateSource("Music", null);
                m_music.type = AudioType.Music;
            }
            Play(name, m_music, true);
        }

        public void Play(AudioName name, AudioSource source, bool loop)
        {
            source.audioSource.clip = GetClip(name);
            source.audioSource.loop = loop;
            source.audioSource.Play();
        }

        public AudioSource PlayOneShot(AudioName name)
        {
            return PlayOneShot(name, (Transform)null);
        }

        public AudioSource PlayOneShot(AudioName name, Vector3 pos)
        {
            AudioSource source = PlayOneShot(name, (Transform)null);
            source.transform.position = pos;
            return source;
        }

        public AudioSource PlayOneShot(AudioName name, Transform parent)
        {
            AudioClip clip = GetClip(name);
            AudioSource source = CreateSource(name.ToString(), parent);
            source.audioSource.PlayOneShot(clip);
            UnityEngine.Object.Destroy(source.gameObject, clip == null ? 0f : clip.length);
            return source;
        }

        public void Stop(AudioSource source)
        {
            source.audioSource.Stop();
        }

        private AudioSource CreateSource(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<AudioSource>();
        }

        private AudioClip GetClip(AudioName name)
        {
            return Resources.Load<AudioClip>("Audio/" + name);
        }
    }
}
