using System.IO;
using System.Linq;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using Outset;
using SDK;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SdkTests
    {
        const string Umeng = "com.umeng.analytics.game.UMGameAgent.";

        static void EnterLevel()
        {
            TestGame.Boot();
            AndroidJavaClass.Calls.Clear();
            UIController.Instance.Get(WinName.MainUI).GetEntityBase<MainUI>().btnStart.onClick.Invoke();
            Assert.Equal(new[] { Umeng + "finishLevel(ClickStart)", Umeng + "startLevel(Node_100102_0)" }, AndroidJavaClass.Calls);
            Assert.True(Engine.RunUntil(() => BattleController.Instance.mission.missionID == 100102 && Player.player.role != null, 5));
        }

        [Fact]
        public void StartAndNodeChangeReportTheLevelFunnel()
        {
            EnterLevel();
            Assert.Equal(new[] { "finishLevel(ClickStart)", "startLevel(Node_100102_0)", "finishLevel(Node_100102_0)", "startLevel(Node_100102_1)" },
                AndroidJavaClass.Calls.Select(c => c.Replace(Umeng, "")));
            Engine.Run(5);
            AndroidJavaClass.Calls.Clear();
            EventCenter.Dispatch<string, PropsModel>(ConstKey.Event_PropsEvent, "100", null);
            Engine.Step();
            Assert.Equal(1, BattleController.Instance.ctrlProcedure.eventCtrl.currEvent.ID);
            Assert.Equal(new[] { "finishLevel(Node_100102_1)", "startLevel(Ending)", "onEventObject(Story, [NodeID, 1])" },
                AndroidJavaClass.Calls.Select(c => c.Replace(Umeng, "")));
            AndroidJavaClass.Calls.Clear();
            UACommunication.Instance.IsAdCache("false");
            UACommunication.Instance.IsAdCache("true");
            Assert.Equal(new[] { Umeng + "onEvent(ScreenVideo)" }, AndroidJavaClass.Calls);
        }

        [Fact]
        public void DyingAtHpZeroWithNoAdEndsTheRunAndReturnsToTheMenu()
        {
            EnterLevel();
            Engine.Run(5);
            AndroidJavaClass.Calls.Clear();
            Player.player.role.hp = 0;
            AIBase ghost = BattleController.Instance.GetCtrl<BattleAICtrl>().GetAI(a => a.view != null).First();
            Player.player.role.Die(ghost);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 30));
            Assert.Equal(100101, BattleController.Instance.mission.missionID);
            string[] calls = AndroidJavaClass.Calls.ToArray();
            Assert.Contains("com.game.sdk.AdSDK.isAdCache(Resurrection)", calls);
            Assert.DoesNotContain(calls, c => c.Contains("playRewardAd"));
            Assert.Contains(Umeng + "onEventObject(DeadFail, [DeadCount, 1])", calls);
        }

        [Fact]
        public void LocalizationReadsDownloadedTablesAndSwitches()
        {
            TestGame.Reset();
            Localization.Instance.RefreshLanguageDic();
            Localization loc = Localization.Instance;
            Assert.Equal("Start", loc.GetText("START"));
            Assert.Equal("Not_Config!!(title)", loc.GetText("title"));
            loc.ChangeLanguage("content_ch_s");
            Assert.Equal("开始", loc.GetText("start"));

            string dir = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "lang")).FullName;
            File.WriteAllText(Path.Combine(dir, "content_en.dat"), "// menu\nTitle=Night=Fall\n");
            File.WriteAllText(Path.Combine(dir, "content_ch_s.dat"), "title=夜\n");
            loc.RefreshLanguageDic();
            loc = Localization.Instance;
            Assert.Equal("en", loc.CurLanguage);
            Assert.Equal("Night=Fall", loc.GetText("title"));
            loc.SwitchLanguage("ch_s");
            Assert.Equal("夜", loc.GetText("Title"));
            loc.SwitchLanguage("fr");
            Assert.Equal("ch_s", loc.CurLanguage);
            Assert.Equal("ch_s", PlayerPrefs.GetString(Localization.KEY_LANG_PLAYER));
        }
    }
}
