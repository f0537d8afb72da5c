/*
 * Checks what one boot of the game leaves behind, and what a second boot keeps. A fresh boot
 * should land on an active main menu with one player row, role 1 with a prefab, and missions
 * 100101 and 100102 in order. Handlers subscribed before GamePlay starts should see the UI
 * component that stays in place. After a change is saved, Boot(false) should read the saved row
 * back instead of making a new default one.
 */
using FrameWork;
using FrameWork.Battle;
using FrameWork.Chapter;
using FrameWork.Data;
using FrameWork.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests : LoggedTests
    {
        [Fact]
        public void GamePlayBootsToTheMainMenuWithThePlayerRows()
        {
            TestGame.Boot();
            Assert.Equal(100101, BattleController.Instance.mission.missionID);
            Assert.True(UIController.Instance.Get(WinName.MainUI).isActive);
            // The test treats a null filter as listing every row, so Single means a fresh boot
            // creates exactly one player row.
            Assert.Single(DataMgr.Instance.GetSqlService<PlayerData>().WhereList(null));
            Assert.Equal(1, CultivateSystem.Instance.roleSystem.currentRole.roleID);
            Assert.NotNull(CultivateSystem.Instance.roleSystem.currentRole.prefab);
            Assert.Equal(new[] { 100101, 100102 }, ChapterController.Instance.missionList.ConvertAll(m => m.missionID).ToArray());
        }

        [Fact]
        public void InitCompleteHandlersSeeTheUIPartsThatStay()
        {
            TestGame.Reset();
            UICommpont seen = null;
            // The handler stores the component it sees at that moment, so the later Assert.Same
            // shows that the init-time component is the one still in use once the menu opens.
            UIController.Instance.OnUIMgrInitComplete += () => seen = UIController.Instance.component;
            // Reset comes first and the handler is added before this component exists, so the
            // handler is already subscribed when the boot starts.
            new UnityEngine.GameObject("GamePlay").AddComponent<GamePlay>();
            Assert.True(UnityEngine.Engine.RunUntil(() => TestGame.MenuOpen, 15), "MainUI did not open");
            Assert.Same(UIController.Instance.component, seen);
        }

        [Fact]
        public void ASecondRunReadsTheSavedRowsInsteadOfTheDefaults()
        {
            TestGame.Boot();
            SqlService<PlayerData> players = DataMgr.Instance.GetSqlService<PlayerData>();
            PlayerData player = players.WhereList(null)[0];
            player.gold = 42;
            players.Update(player);

            TestGame.Boot(false);
            // The filter must match exactly one row with gold 42, so the second boot neither added
            // a default row nor reset the saved one.
            PlayerData saved = Assert.Single(DataMgr.Instance.GetSqlService<PlayerData>().WhereList(p => p.nickName == "Player"));
            Assert.Equal(42, saved.gold);
            Assert.Equal(2, ChapterController.Instance.missionList.Count);
        }
    }
}
