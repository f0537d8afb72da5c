using FrameWork;

/// <summary>
/// Vibration and gyroscope of the phone. There is no phone here: a shake does nothing and the
/// gyroscope reads gyroscopeY.
/// </summary>
public class DeviceInfo : Singleton<DeviceInfo>
{
    public float gyroscopeY;

    public void ShakePhone(float time)
    {
    }

    public float GetGyrocsopeY()
    {
        return gyroscopeY;
    }
}
