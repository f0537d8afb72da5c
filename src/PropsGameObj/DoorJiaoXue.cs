/*
 * Adds a knocking effect to DoorProp. The base class handles events 3 to 9 first. Event 1 then
 * sets the Animator's Play flag and starts knockAudio on au. Event 2 stops that audio, clears its
 * loop flag and resets Play.
 */
using FrameWork;
using UnityEngine;

namespace PropsGameObj {
    public class DoorJiaoXue : DoorProp
    {
        public Animator animator;
        public PropsAudio knockAudio;
        public FrameWork.AudioSource au;
        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            base.OnEventGet(eventID, source, arg1, arg2);
            if (eventID == "1")
            {
                PlayAnimation();
            }
            if (eventID == "2")
            {
                StopAnimation();
            }
        }

        private void PlayAnimation()
        {
            animator.SetBool("Play", true);
            Singleton<AudioController>.Instance.Play(knockAudio.name, au, true);
        }

        private void StopAnimation()
        {
            Singleton<AudioController>.Instance.Stop(au);
            au.audioSource.loop = false;
            animator.SetBool("Play", false);
        }
    }
}
