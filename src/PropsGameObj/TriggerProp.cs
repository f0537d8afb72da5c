/*
 * A trigger volume that dispatches its model's event whenever an object tagged Player enters, and
 * tracks presence in isIn for condition 1, which passes only while the player is inside. Events 8
 * and 9 hide or show the object after arg1 seconds, through nextState and a delayed SwitchActive.
 */
using System;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    /// <summary>
    /// 触发器物体
    /// </summary>
    public class TriggerProp : PropsView
    {
        bool isIn;

        private void OnTriggerEnter(Collider other)
        {
            // Without a model, enter and exit are ignored and isIn does not change.
            if(model == null)
            {
                return;
            }
            if (other.tag == "Player")
            {
                isIn = true;
                model.DispatchEvent();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (model == null)
            {
                return;
            }
            if (other.tag == "Player")
            {
                isIn = false; 
            }
        }


        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "1")
            {
                if (isIn)
                {
                    onGetDispatchEvent(dispatchEvent);
                }
            }
        }
        bool nextState = true;
 
        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            if(eventID == "8")
            {
                float time = 0;
                // A non-numeric arg1 leaves time at 0, so SwitchActive runs as soon as Invoke
                // allows.
                float.TryParse(arg1, out time);
                // SwitchActive reads nextState only when it fires, so the last event decides the
                // state for every pending call; e.g. 8 with 5 seconds, then 9 with 1 second,
                // leaves the object active after both fire.
                nextState = false;
                Invoke("SwitchActive", time);
            }
            if (eventID == "9")
            {
                float time = 0;
                float.TryParse(arg1, out time);
                nextState = true;

                Invoke("SwitchActive", time);   
            }
        }
        void SwitchActive()
        {
            gameObject.SetActive(nextState);
        }

    }

}
