/*
 * Wraps the Animator on an AI's view so that each state method (idle, walk, check, threaten,
 * specified, death) goes through one Play helper, which records the kind of state and starts the
 * named clip on layer 0.
 */
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Plays the AI's animator states by clip name and keeps which kind plays. Each call returns the
    /// clip length in seconds; immediately plays from the start instead of fading over fadeTime.
    /// </summary>
    public class AnimController
    {
        private Animator m_animator;

        public AIAnimState currentAnim { get; private set; }

        /// <summary>
        /// The Animator is read from the owner's view once, so the view must already exist and
        /// carry one.
        /// </summary>
        public AnimController(AIBase owner)
        {
            m_animator = owner.view.GetComponent<Animator>();
        }

        public float OnIdle(string animName, bool immediately = false, float fadeTime = 0.1f)
        {
            return Play(AIAnimState.Idle, animName, immediately, fadeTime);
        }

        public float OnWalk(string animName, bool immediately = false, float fadeTime = 0.1f)
        {
            return Play(AIAnimState.Walk, animName, immediately, fadeTime);
        }

        public float OnCheck(string animName, bool immediately = false, float fadeTime = 0.1f)
        {
            return Play(AIAnimState.Check, animName, immediately, fadeTime);
        }

        public float OnThreaten(string animName, bool immediately = false, float fadeTime = 0.1f)
        {
            return Play(AIAnimState.Threaten, animName, immediately, fadeTime);
        }

        public float OnSpecified(string animName, bool immediately = false, float fadeTime = 0.1f)
        {
            return Play(AIAnimState.Specified, animName, immediately, fadeTime);
        }

        public float OnDie(string animName, bool immediately = false, float fadeTime = 0.1f)
        {
            return Play(AIAnimState.Death, animName, immediately, fadeTime);
        }

        /// <summary>
        /// currentAnim is set before the clip starts, so it changes even if animName is not a state
        /// of the controller.
        /// </summary>
        private float Play(AIAnimState state, string animName, bool immediately, float fadeTime)
        {
            currentAnim = state;
            if (immediately)
            {
                m_animator.Play(animName, 0, 0);
            }
            else
            {
                // CrossFade takes fadeTime as a fraction of the current state's length, so the
                // default 0.1 on a 2-second clip fades over 0.2 seconds.
                m_animator.CrossFade(animName, fadeTime);
            }
            return m_animator.GetCurrentAnimatorStateInfo(0).length;
        }

        public void EnableAnimCtrl()
        {
            m_animator.enabled = true;
        }

        /// <summary>
        /// A disabled Animator keeps its last pose; EnableAnimCtrl resumes from there.
        /// </summary>
        public void DisableAnimCtrl()
        {
            m_animator.enabled = false;
        }
    }
}
