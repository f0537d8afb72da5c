/*
 * Sets openPoint when the prop starts: the attackTrans position if one is set, otherwise 0.7 units
 * below hideTrans, otherwise the default vector.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    public class HideProp : PropsView
    {
        public Transform outTrans;
        public Transform hideTrans;
        public Transform attackTrans;

        [HideInInspector]
        public Vector3 openPoint;

        protected override void Start()
        {
            if (attackTrans != null)
            {
               
                openPoint = attackTrans.position;
                return;
            }
            if (hideTrans != null)
            {
                openPoint = hideTrans.position - new Vector3(0f, 0.7f,0f);
            }
        }
    }

}
