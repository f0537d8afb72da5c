/*
 * Adds a shackle shake and a half-open pose to DoorProp. After a delay of arg1 seconds, events 1
 * and 2 start or stop either the shake loop (arg2 "0") or the Animator's HalfOpen flag (arg2 "1").
 * Events 3 to 9 still reach the base class.
 */
using FrameWork;
using FrameWork.Battle;
using System.Collections;
using UnityEngine;

namespace PropsGameObj
{
    public class DoorPropShackles : DoorProp
    {
        public Animator m_animation;
        public PropsAudio shaklesAudio;
        private bool playAnimation = false;
        public FrameWork.AudioSource au;
        /// <summary>
        /// isShake is the request to keep shaking; shaking marks a loop that is running.
        /// </summary>
        bool isShake = false;
        bool shaking = false;
        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            base.OnEventGet(eventID, source, arg1, arg2);
            if (eventID == "1")
            {
                Singleton<BattleController>.Instance.StartCoroutine(PlayAnimation(arg1.ToFloat(), arg2));
            }
            if (eventID == "2")
            {
                Singleton<BattleController>.Instance.StartCoroutine(StopAnimation(arg1.ToFloat(), arg2));
            }
        }


        public void OnDestroy()
        {
            // This stops only coroutines owned by this component; the delays and the shake loop
            // are started on BattleController.
            StopAllCoroutines();
        }

        private IEnumerator PlayAnimation(float wait,string arg2)
        {
            yield return new WaitForSeconds(wait);
            if (arg2 == "0")
            {
                isShake = true;
                // A loop that is still running goes on, so only one loop shakes the door.
                if (!shaking)
                {
                    shaking = true;
                    Singleton<BattleController>.Instance.StartCoroutine(PlayShakeAnima());
                }
            }
            if (arg2 == "1"&& m_animation != null)
            {
                m_animation.SetBool("HalfOpen", true);
            }
        }

        private IEnumerator StopAnimation(float wait,string arg2)
        {
            yield return new WaitForSeconds(wait);

            if (arg2 == "0")
            {
                isShake = false;
            }
            if (arg2 == "1" && m_animation != null)
            {
                m_animation.SetBool("HalfOpen", false);
            }
        }

        private IEnumerator PlayShakeAnima()
        {
            // One cycle fires OpenClose with the sound at 0, 1 and 4 seconds and ends at 5;
            // isShake is read only then, so a stop takes effect after the current cycle.
            m_animation.SetTrigger("OpenClose");
            Singleton<AudioController>.Instance.Play(shaklesAudio.name, au, false);
            yield return new WaitForSeconds(1f);
            m_animation.SetTrigger("OpenClose");
            Singleton<AudioController>.Instance.Play(shaklesAudio.name, au, false);
            yield return new WaitForSeconds(3f);
            m_animation.SetTrigger("OpenClose");
            Singleton<AudioController>.Instance.Play(shaklesAudio.name, au, false);
            yield return new WaitForSeconds(1f);

            if (isShake)
            {
                // A continuing loop waits 2 more seconds, so triggers repeat every 7 seconds, and
                // then restarts as a new coroutine; a destroyed Animator compares equal to null,
                // which ends the loop.
                yield return new WaitForSeconds(2f);
                if (m_animation != null)
                {
                    Singleton<BattleController>.Instance.StartCoroutine(PlayShakeAnima());
                }
            }
            else
            {
                shaking = false;
            }
        }
    }
}
