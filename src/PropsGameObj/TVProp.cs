/*
 * A TV that shows one of its effect objects until the player turns it off. Event 15 runs
 * ChangeEffect, which waits arg1 seconds, shows effects[arg2], starts the noise audio for index 0
 * and then allows interaction. Interactive hides the current effect, plays closeAudio and
 * dispatches its model event; Update then counts 30 seconds and shows the same effect again with
 * no wait. Condition 2 always passes.
 */
using System;
using System.Collections;
using FrameWork;
using UnityEngine;

namespace PropsGameObj
{
    public class TVProp : PropsView
    {
        [Header("条件ID:2;逻辑ID:15")]
        public GameObject[] effects;

        /// <summary>
        /// Index into effects of the most recently chosen effect; starts at 0.
        /// </summary>
        int effectId;

        float openTime = 30f;

        bool showEffect;
        /// <summary>
        /// Set when the first effect appears and never cleared in this class; it arms the restart
        /// timer in Update.
        /// </summary>
        bool show;
        public PropsAudio closeAudio;
        public PropsAudio noiseAudio;
        FrameWork.AudioSource audioSource;
        float m_time;
        protected override void Start()
        {
            base.Start();
            showInteractionUI = false;
            audioSource = GetComponent<FrameWork.AudioSource>();
        }

        public override void Update()
        {
            base.Update();
            // After the player turns it off, 30s of being off restarts the current effect; m_time
            // is reset on turn-off and when the restart begins, and it stops counting once the
            // effect shows.
            if (show&&!showEffect)
            {
                m_time+= Time.deltaTime;
                if(m_time>=openTime)
                {
                    m_time = 0f;
                    StartCoroutine(ChangeEffect(0, effectId));
                }
            }
        }


        public override void Interactive()
        {
            if (showEffect)
            {
                // Stops the noise audio before closeAudio plays.
                Singleton<AudioController>.Instance.Stop(audioSource);
                m_time = 0f;
                PlayAudio(closeAudio);
                effects[effectId].SetActive(false);
                showEffect = false;
                showInteractionUI = false;
                model.DispatchEvent();
            }
        }

        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "2")
            {               
                    onGetDispatchEvent(dispatchEvent);            
            }
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            if (eventID == "15")
            {
                StartCoroutine(ChangeEffect(Util.ToFloat(arg1),Util.ToInt(arg2)));
            }
        }

        IEnumerator ChangeEffect(float wait, int index)
        {
            // Switching index hides the old effect at once, but the new one only shows after the
            // wait; e.g. arg1 "2", arg2 "1" while effect 0 shows hides effects[0], waits 2s, then
            // shows effects[1].
            if (index != effectId)
            {
                effects[effectId].SetActive(false);
            }
            effectId = index;
            yield return new WaitForSeconds(wait);
             
            show = true;
            effects[effectId].SetActive(true);
            // Only effect 0 starts noiseAudio.
            if (effectId == 0)
            {                
                Singleton<AudioController>.Instance.Play(noiseAudio.name, audioSource, true);
            }
            showEffect = true;
            showInteractionUI = true;
        }


    }
}
