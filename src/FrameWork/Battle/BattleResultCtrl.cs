using FrameWork.Chapter;
using FrameWork.UI;
using UnityEngine;

namespace FrameWork.Battle
{
    public class BattleResultCtrl : IBattleCtrl
    {
        public override void OnTaskResult(bool result, GameNodeEvent node, GameTaskInfo taskInfo)
        {
            if (!result)
            {
                BattleController.Instance.RestartCurrentEvent();
            }
            else
            {
                GameDebug.Log("重新开始初始界面" + BattleController.Instance.mission.missionID);
                // On success only mission 100102, the game's end, opens the credits (VictoryUI at
                // their end leads back to the menu); other missions just stay in the result state.
                if(BattleController.Instance.mission.missionID == 100102)
                {
                    // The station is set on a new Mission wrapper; whether that persists depends
                    // on Mission.
                    Chapter.Mission completedMission = new Chapter.Mission(ChapterController.Instance.missionList.Find(mission => mission.missionID == 100102));
                    completedMission.station = MissionStation.Complete;
                    UIController.Instance.Get(WinName.ProducerUI).Open();
                }
            }
        }
    }

}
