namespace FrameWork.Data
{
    public class MissionData : SqlData
    {
        public int missionID { get; set; }
        public int chapterID { get; set; }
    }
}
