/*
 * Runs a message prop whose Interactive only reports a CheckProp analytics event with its
 * messageID. Its display object is shown or hidden by isActive at start and later by events 8 and
 * 9.
 */
using FrameWork;
using FrameWork.Battle;
using UnityEngine;

namespace PropsGameObj
{
    public class FishProp : MessageProp
    {
        public GameObject dispalyObj;
        protected override void Start()
        {
            base.Start();

            // Without an assigned object, the prop shows and hides its own GameObject.
            if (dispalyObj == null)
                dispalyObj = gameObject;


            if (isActive)
            {
                dispalyObj.SetActive(true);
            }
            else
            {
                dispalyObj.SetActive(false);
            }
        }

        public override void Interactive()
        {
            Singleton<AnalyticsManager>.Instance.CheckProp(AnalyticsManager.EventType.CheckProp, messageID.ToString());
        }

        public override void OnEventGet(string eventID, PropsModel source, string arg1, string arg2)
        {
            if (eventID == "8")
            {
                // Invoke looks the method up by name after arg1 seconds, so renaming ObjHide or
                // ObjShow breaks these events without a compile error.
                Invoke("ObjHide", arg1.ToFloat());
            }
            if (eventID == "9")
            {
                Invoke("ObjShow", arg1.ToFloat());
            }
        }

        protected virtual void ObjShow()
        {
            if (dispalyObj != null)
            {
                dispalyObj.SetActive(true);
            } 
        }

        protected virtual void ObjHide()
        {
            if (dispalyObj != null)
            {
                dispalyObj.SetActive(false);
            }  
        }
    }
}
