using FrameWork.UI;

namespace FrameWork.Battle
{
    /// <summary>
    /// The menu level's controller: once its scene is loaded the loading screen goes and the main
    /// menu opens.
    /// </summary>
    public class BattleMainUI : IBattleCtrl
    {
        public override void StartBattle(GameLevelInfo levelData)
        {
            UIController.Instance.CloseLoading();
            GameDebug.Log("打开主界面 MainUI");
            UIController.Instance.Get(WinName.MainUI).Open();
        }
    }
}
