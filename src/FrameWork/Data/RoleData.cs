namespace FrameWork.Data
{
    public class RoleData : SqlData
    {
        public int roleID { get; set; }
    }
}
