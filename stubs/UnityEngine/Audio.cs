// Stand-in for UnityEngine.AudioSource and UnityEngine.AudioClip (Unity engine, not available here): they keep their state and sound nothing.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A clip here has no samples; it lasts one second.
        public float length => 1f;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] double m_end = double.NegativeInfinity;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public float spatialBlend;
        public float maxDistance = 500f;

        // Playing until stopped, or until the clip's length has passed when not looping.
        public bool isPlaying => Time.s_unscaledTime < m_end || (loop && !double.IsNegativeInfinity(m_end));

        public void Play() => m_end = clip == null ? double.NegativeInfinity : Time.s_unscaledTime + clip.length;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && !isPlaying)
                m_end = Time.s_unscaledTime + clip.length;
        }

        public void Stop() => m_end = double.NegativeInfinity;
    }
}
