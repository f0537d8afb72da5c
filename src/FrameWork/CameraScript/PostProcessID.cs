/*
 * Identifies four post-processing effects by the fixed numbers 0 to 3.
 */
namespace FrameWork.CameraScript
{
    public enum PostProcessID
	{
        RadiaBlur = 0,
        GoisBulr = 1,
        Bloom = 2,
        WaterWave = 3,
	}
}
