/*
 * Asset bundle groups with the fixed numbers 0 to 3.
 */
namespace FrameWork.HotUpdate
{
    public enum AssetBundlePath
    {
        Test = 0,
        Scenes = 1,
        AI = 2,
        Weapon = 3,
    }
}
