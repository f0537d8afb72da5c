using FrameWork;
using UnityEngine;

/// <summary>
/// Vibration and gyroscope of the phone.
/// </summary>
public class DeviceInfo : Singleton<DeviceInfo>
{
    public DeviceInfo()
    {
        Input.gyro.enabled = true;
    }

    public void ShakePhone(float time)
    {
        Handheld.Vibrate();
    }

    public float GetGyroscopeY()
    {
        return Input.gyro.rotationRateUnbiased.y;
    }
}
