namespace FrameWork
{
    public enum HitMaterial
    {
    }
}
