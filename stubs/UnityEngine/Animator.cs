// Stand-in for UnityEngine.Animator and UnityEngine.AnimatorStateInfo (Unity engine, not available here): states whose
// normalizedTime advances over a one-second clip at the animator's speed, and kept parameters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public float length => 1f;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        [NonSerialized] AnimatorStateInfo m_state;

        public float speed = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => m_state = new AnimatorStateInfo { normalizedTime = normalizedTime };

        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_state;

        public void SetTrigger(string name) => m_parameters[name] = true;

        public void SetBool(string name, bool value) => m_parameters[name] = value;

        void Update() => m_state.normalizedTime += Time.deltaTime * speed / m_state.length;
    }
}
