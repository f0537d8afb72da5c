namespace FrameWork.HotUpdate
{
    /// <summary>
    /// One entry of the asset list: the asset, the bundle holding it (its path under the data path and its name)
    /// and the chapter it belongs to.
    /// </summary>
    public class ResourceData
    {
        public string abPath;
        public string assetName;
        public string abName;
        public int chapter;
    }
}
