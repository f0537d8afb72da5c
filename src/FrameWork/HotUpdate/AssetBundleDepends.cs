namespace FrameWork.HotUpdate
{
    /// <summary>
    /// The shared dependency bundles of a category folder (file name: member name + AB_FILE_EXT).
    /// ABResManager casts 0..N-1, so the values run from zero without gaps.
    /// </summary>
    public enum AssetBundleDepends
    {
        Shader,
        Material,
        Texture,
        Model,
        Animation,
        Audio,
    }
}
