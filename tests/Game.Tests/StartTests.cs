using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void GamePlayBootsToTheMainMenu()
        {
            TestGame.Boot();
            Assert.Equal(100101, BattleController.Instance.mission.missionID);
            Assert.True(UIController.Instance.Get(WinName.MainUI).isActive);
        }
    }
}
