using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// One AI of the running node: its level data, the AI made from it, and the scripted events
    /// (registerEvent) it hands to AIBase.DoAction while the node lasts.
    /// </summary>
    public class AIInfo
    {
        public AIBase ai;
        public GameTaskAIInfo info;
        public AIModelID ID;
        public BehaviorName behaviorID;
        public bool isHide;
        public bool isActiveBTWhenCreate;
        public float fieldOfViewAngle = 120;
        public float viewDistance = 20;
        public float hearingRadius;

        public void ChangeData(GameTaskAIInfo data)
        {
            info = data;
            ID = data.modelID;
            behaviorID = data.behaviorID;
            isHide = data.isHide;
            // An AI that waits for event 22 starts its behaviour only then.
            isActiveBTWhenCreate = !data.registerEvent.Exists(e => e.eventArgs.Exists(a => a.ID == AIConstKey.Event22));
            EventCenter.GetEvent<GameEvent<string, PropsModel>>(ConstKey.Event_PropsEvent).Register(OnEventGet);
        }

        public AIBase CreateAIBase(Transform parent)
        {
            switch (info.subType)
            {
                case AISubType.LittleGirl:
                    return new LittleGirl(this, parent);
                case AISubType.Fish:
                    return new Fish(this, parent);
                default:
                    return new LadyGhost(this, parent);
            }
        }

        private void OnEventGet(string eventID, PropsModel model)
        {
            for (int i = 0; i < info.registerEvent.Count; i++)
            {
                if (info.registerEvent[i].ID == eventID)
                {
                    for (int j = 0; j < info.registerEvent[i].eventArgs.Count; j++)
                    {
                        PropsEventArgs args = info.registerEvent[i].eventArgs[j];
                        if (Tools.RandomValue(args.rate))
                        {
                            ai.DoAction(args.ID, args.arg1, args.arg2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the AI's view is unloaded: the AI is gone and gets no more events.
        /// </summary>
        public void Clear()
        {
            ai = null;
            EventCenter.GetEvent<GameEvent<string, PropsModel>>(ConstKey.Event_PropsEvent).Unregister(OnEventGet);
        }
    }
}
