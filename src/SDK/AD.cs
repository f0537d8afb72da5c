/*
 * Ad kinds, ad trigger scenes and a two-value switch type, all with implicit values starting at 0.
 */
using UnityEngine;

namespace SDK
{
    public enum E_AdType
    {
        Video, //视频
        Interstitial //插屏广告
    }

    public enum E_AdScene
    {
        Dead, //死亡
        TV, //电视机
        Resurrection, //复活
    }

    public enum E_SwichType
    {
        kefu,
        showMarket
    }
}
