using System.Collections.Generic;
using FrameWork.Data;

namespace FrameWork.Chapter
{
    /// <summary>
    /// The missions of the database; the current one is the mission of the first progress row.
    /// </summary>
    public class ChapterController : Singleton<ChapterController>
    {
        public List<MissionData> missionList { get; private set; }
        public MissionData currentMission { get; private set; }

        public ChapterController()
        {
            missionList = DataMgr.Instance.GetSqlService<MissionData>().WhereList(null);
            int missionID = DataMgr.Instance.GetSqlService<PlayerProgressData>().WhereList(null)[0].missionID;
            currentMission = missionList.Find(mission => mission.missionID == missionID);
        }
    }
}
