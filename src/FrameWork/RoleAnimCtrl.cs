using System;
using System.Collections;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Plays the role's animations on its Animator: the state named after the RoleAnimType, on the
    /// layer whose index state gives ("Default": the state's own layer). A clip that does not loop
    /// completes its handle when it has played through; a new Play drops the previous handle.
    /// </summary>
    public class RoleAnimCtrl
    {
        private Role m_role;
        private Animator m_animator;
        private Coroutine m_wait;

        public RoleAnimCtrl(Role role)
        {
            m_role = role;
            m_animator = role.GetComponentInChildren<Animator>();
        }

        public RoleAnimPlay Play(RoleAnimType type, string state = "Default", bool loop = false)
        {
            int layer;
            m_animator.Play(type.ToString(), int.TryParse(state, out layer) ? layer : -1);
            if (m_wait != null)
            {
                m_role.StopCoroutine(m_wait);
            }
            RoleAnimPlay play = new RoleAnimPlay();
            m_wait = loop ? null : m_role.StartCoroutine(Wait(play));
            return play;
        }

        IEnumerator Wait(RoleAnimPlay play)
        {
            while (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }
            m_wait = null;
            play.Complete();
        }
    }

    public class RoleAnimPlay
    {
        private event Action m_onComplete;

        public void OnComplete(Action callback)
        {
            m_onComplete += callback;
        }

        public void Complete()
        {
            m_onComplete?.Invoke();
        }
    }
}
