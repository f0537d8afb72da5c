namespace FrameWork.HotUpdate
{
    public static class HConstant
    {
        public const string AB_FILE_EXT = ".unity3d";
    }
}
