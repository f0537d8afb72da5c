/*
 * Dispatches its model's event each time the prop comes into view while in camera, and re-arms
 * once it leaves view. Condition 8 always passes, and events 8 and 9 hide and show its game
 * object.
 */
using System;
using FrameWork;
using UnityEngine;

namespace PropsGameObj
{
    public class LookAtProp : PropsView
    {
        /// <summary>
        /// 设定为空物体，其他物体的timeline中执行播放时激活该物体
        /// </summary>
        public override void Update()
        {
            // inVision only updates while inCamera; if the prop leaves camera while in view, the
            // flag stays set, and no new dispatch happens until InVision has failed once.
            if (inCamera)
            {
                if (InVision())
                {
                    if (!inVision)
                    {
                        inVision = true;
                        model.DispatchEvent();
                      
                    }
                }
                else
                {
                    if (inVision)
                    {
                        inVision = false;
                    }
                }
            }
        }

        public override void JudgePredicate(string iD, Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "8")
            {
                onGetDispatchEvent(dispatchEvent);
            }
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            if (eventID == "8")
            {
                gameObject.SetActive(false);
            }
            if (eventID == "9")
            {
                gameObject.SetActive(true);
            }
        }
    }
}
