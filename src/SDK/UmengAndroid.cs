/*
 * Forwards game analytics calls to static methods of a native Java class through AndroidJavaClass,
 * one native call per override.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the analytics events to the native analytics SDK.
/// </summary>
public class UmengAndroid : UmengBase
{
    private AndroidJavaClass m_native = new AndroidJavaClass("com.umeng.analytics.game.UMGameAgent");

    public override void EventObject(string eventID, Dictionary<string, string> strMap = null)
    {
        if (strMap == null)
        {
            m_native.CallStatic("onEvent", eventID);
        }
        else
        {
            // string.Join over a dictionary joins each pair's ToString result. For example, {a:1,
            // b:2} is sent as the single string "[a, 1],[b, 2]", in the dictionary's enumeration
            // order.
            m_native.CallStatic("onEventObject", eventID, string.Join(",", strMap));
        }
    }

    public override void StartLevel(string level)
    {
        m_native.CallStatic("startLevel", level);
    }

    public override void FailLevel(string level)
    {
        m_native.CallStatic("failLevel", level);
    }

    public override void FinishLevel(string level)
    {
        m_native.CallStatic("finishLevel", level);
    }

    public override void PropConsume(string productId, int number, double price)
    {
        m_native.CallStatic("use", productId, number, price);
    }
}
