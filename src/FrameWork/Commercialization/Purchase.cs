namespace FrameWork.Commercialization
{
    /// <summary>
    /// One entry of a good's price list.
    /// </summary>
    public class Purchase
    {
    }
}
