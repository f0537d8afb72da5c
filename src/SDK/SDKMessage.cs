using UnityEngine;

namespace SDK
{
    /// <summary>
    /// Entry to the native SDKs: analytics through MyUmeng, ads through MyAdSDKBase.
    /// </summary>
    public class SDKMessage
    {
        private static SDKMessage _instance;
        public static SDKMessage GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SDKMessage();
            }
            return _instance;
        }

        public UmengBase MyUmeng { get { return UmengBase.GetInstance(); } }

        private AdSDKBase m_adSDK = new AdSDKBase();
        public AdSDKBase MyAdSDKBase { get { return m_adSDK; } }
    }

    /// <summary>
    /// Asks the native ad SDK; a played ad answers later through UACommunication.
    /// </summary>
    public class AdSDKBase
    {
        private AndroidJavaClass m_native = new AndroidJavaClass("com.game.sdk.AdSDK");

        public bool IsAdCache(E_AdScene scene)
        {
            return m_native.CallStatic<bool>("isAdCache", scene.ToString());
        }

        public void PlayRewardAd(E_AdScene scene)
        {
            m_native.CallStatic("playRewardAd", scene.ToString());
        }

        public void PlayInterstitialAd(E_AdScene scene)
        {
            m_native.CallStatic("playInterstitialAd", scene.ToString());
        }
    }
}
