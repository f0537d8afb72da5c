using FrameWork;
using SDK;

namespace PropsGameObj
{
    /// <summary>
    /// TV that offers a reward ad while it is on; a watched ad sends the prop's events.
    /// T_hadAD and T_noAD are the language ids of its marker text.
    /// </summary>
    public class ADTVProp : PropsView
    {
        public bool openTv = true;
        public int T_hadAD;
        public int T_noAD;

        public bool hasAd
        {
            get { return SDKMessage.GetInstance().MyAdSDKBase.IsAdCache(E_AdScene.TV); }
        }

        public override void Interactive()
        {
            if (hasAd && openTv)
            {
                UACommunication.Instance.AddReward(OnReward);
                SDKMessage.GetInstance().MyAdSDKBase.PlayRewardAd(E_AdScene.TV);
            }
        }

        private void OnReward(string result)
        {
            UACommunication.Instance.RemoveReward(OnReward);
            if (Util.ToBool(result))
            {
                openTv = false;
                model.DispatchEvent();
            }
        }

        public override void JudgePredicate(string iD, System.Action<PropsEvent> onGetDispatchEvent, PropsEvent dispatchEvent, string arg1, string arg2)
        {
            if (iD == "2")
            {
                onGetDispatchEvent(dispatchEvent);
            }
        }
    }
}
