namespace FrameWork.Data
{
    /// <summary>
    /// Base of every table row. Each subclass is a table; Id is its auto-increment key.
    /// </summary>
    public class SqlData
    {
        public int Id { get; set; }
    }
}
