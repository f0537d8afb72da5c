/*
 * A prop whose Interactive runs its assigned action, if any, while Pick, Take and PutDown only log
 * the prop's name.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PropsGameObj
{
    public class ViewInteractionProp : PropsView
    {
        bool interactive = true;
        [Tooltip("在背包中显示的icon")]
        public UnityAction action;

        public override void Pick()
        {
            GameDebug.Log("ViewTakeProp Pick:" + PropName);
        }

        public override void Interactive()
        {
            // A null action makes interaction do nothing.
            if (action != null)
            {
                action();
            }
        }

        public override void Take()
        {
            GameDebug.Log("ViewTakeProp Take:" + PropName);
        }

        public override void PutDown()
        {
            GameDebug.Log("ViewTakeProp PutDown:" + PropName);
        }

    }
}
