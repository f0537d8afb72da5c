using SDK;
using UnityEngine;

/// <summary>
/// Remote switches and the store page, answered by the native SDK.
/// </summary>
public class CommonBase
{
    private static CommonBase _instance;
    private AndroidJavaClass m_native = new AndroidJavaClass("com.game.sdk.CommonSDK");

    public static CommonBase GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CommonBase();
        }
        return _instance;
    }

    public bool SwitchState(E_SwichType type)
    {
        return m_native.CallStatic<bool>("swichState", type.ToString());
    }

    public void GotoMarket()
    {
        m_native.CallStatic("gotoMarket");
    }
}
