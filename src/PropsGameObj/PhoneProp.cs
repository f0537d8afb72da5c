/*
 * A view-only phone that, when it has an AudioSource component, starts showAudio on it through the
 * audio controller in Start, and stops it on Pick after the base pick logic.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace PropsGameObj
{

    public class PhoneProp : ViewOnlyProp
    {
        public PropsAudio showAudio;
        FrameWork.AudioSource audioSource;

        protected override void Start()
        {
            base.Start();
            if (GetComponent<FrameWork.AudioSource>())
            {
                audioSource = GetComponent<FrameWork.AudioSource>();
                Singleton<AudioController>.Instance.Play(showAudio.name, audioSource, true);
            }
        }

        public override void Pick()
        {
            base.Pick();
            // Without that component, audioSource stays null and Pick only runs the base logic.
            if(audioSource!=null)
            Singleton<AudioController>.Instance.Stop(audioSource);
        }
    }
}
