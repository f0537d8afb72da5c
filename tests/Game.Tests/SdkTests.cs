/*
 * Checks what the game reports to the Android SDK layer, plus localization. AndroidJavaClass.Calls
 * is read as a log of Java calls, and SetAnswer sets what a query returns. EnterLevel boots,
 * clears the log and enters the level; Sent strips the analytics prefix and clears the log, so
 * each assertion sees only the calls made since the last one. Death tests drive Die and the ad
 * callbacks through UACommunication, and the localization test writes language tables under
 * persistentDataPath and reloads them.
 */
using System.Collections.Generic;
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
    public class SdkTests : LoggedTests
    {
        const string Umeng = "com.umeng.analytics.game.UMGameAgent.";

        static void EnterLevel()
        {
            TestGame.Boot();
            AndroidJavaClass.Calls.Clear();
            TestGame.EnterLevel(false);
        }

        static string[] Sent()
        {
            // Removing the prefix lets analytics calls compare by method and arguments; ad service
            // calls keep their full names.
            string[] calls = AndroidJavaClass.Calls.Select(c => c.Replace(Umeng, "")).ToArray();
            AndroidJavaClass.Calls.Clear();
            return calls;
        }

        [Fact]
        public void StartTakeAndNodeChangeReportTheLevelFunnel()
        {
            EnterLevel();
            // Entering reports the start click, then finishes node _0 and starts node _1.
            Assert.Equal(new[] { "finishLevel(ClickStart)", "startLevel(Node_100102_0)", "finishLevel(Node_100102_0)", "startLevel(Node_100102_1)" }, Sent());
            // The 5 s run and the discarded Sent drop calls made while the level settles.
            Engine.Run(5);
            Sent();
            TestGame.TakeProp(1);
            // Taking the key reports a Pick event object and finishLevel(TakeKey); prop event
            // "100" then finishes node _1, starts Ending and reports the Story node.
            Assert.Equal(new[] { "onEventObject(Pick, [NodeID, 1201])", "finishLevel(TakeKey)" }, Sent());
            TestGame.PropEvent("100");
            Engine.Step();
            Assert.Equal(1, BattleController.Instance.ctrlProcedure.eventCtrl.currEvent.ID);
            Assert.Equal(new[] { "finishLevel(Node_100102_1)", "startLevel(Ending)", "onEventObject(Story, [NodeID, 1])" }, Sent());
            // A false cache report is silent; only the true one sends ScreenVideo.
            UACommunication.Instance.IsAdCache("false");
            UACommunication.Instance.IsAdCache("true");
            Assert.Equal(new[] { "onEvent(ScreenVideo)" }, Sent());
        }

        /// <summary>
        /// Sets hp first, then kills the role by the first AI that has a view; hp 2 leads to a
        /// revival with 1 left, while hp 1 ends the run.
        /// </summary>
        static void Die(float hp)
        {
            Player.player.role.hp = hp;
            Player.player.role.Die(BattleController.Instance.GetCtrl<BattleAICtrl>().GetAI(a => a.view != null).First());
        }

        [Fact]
        public void DyingRevivesWhileHpLastsAndAtZeroWithNoAdReturnsToTheMenu()
        {
            EnterLevel();
            var failed = new List<int>();
            // Each task result is logged as -1 on success or as the node ID on failure.
            EventCenter.GetEvent<GameEvent<bool, GameNodeEvent, GameTaskInfo>>(ConstKey.Event_OnTaskResult).Register((r, n, t) => failed.Add(r ? -1 : n.ID));
            Engine.Run(5);
            Die(2);
            // With hp 2 the role revives within 20 s at hp 1, still in mission 100102.
            Assert.True(Engine.RunUntil(() => Player.player.role.hp == 1 && UIController.Instance.Get(WinName.GameUI).isActive, 20));
            Assert.Equal(100102, BattleController.Instance.mission.missionID);
            Sent();
            // At hp 1 with no ad cached the game returns to the menu as mission 100101. The ad
            // service is asked for a Dead ad and then a Resurrection ad, DeadCount reaches 2, and
            // both deaths report failure with node ID 0.
            Die(1);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 30));
            Assert.Equal(100101, BattleController.Instance.mission.missionID);
            string[] calls = Sent();
            Assert.Equal(new[] { "com.game.sdk.AdSDK.isAdCache(Dead)", "com.game.sdk.AdSDK.isAdCache(Resurrection)" }, calls.Where(c => c.StartsWith("com.game.sdk.AdSDK")));
            Assert.Contains("onEventObject(DeadFail, [DeadCount, 2])", calls);
            Assert.Equal(new[] { 0, 0 }, failed);
        }

        [Fact]
        public void WithAnAdCachedTheLastDeathOffersARevivalThatTheRewardGrants()
        {
            EnterLevel();
            // With ads cached, the last death plays the Dead interstitial. Its reward brings up a
            // Revive popup at hp 0, whose first button requests the Resurrection reward ad. That
            // reward returns the role to the game at hp 1 in the same mission.
            AndroidJavaClass.SetAnswer("com.game.sdk.AdSDK", "isAdCache", true);
            Engine.Run(5);
            Die(1);
            Assert.True(Engine.RunUntil(() => AndroidJavaClass.Calls.Contains("com.game.sdk.AdSDK.playInterstitialAd(Dead)"), 10));
            UACommunication.Instance.Reward("true");
            CommonPoupu popup = UIController.Instance.component.commonPopup;
            Assert.True(Engine.RunUntil(() => popup.gameObject.activeSelf, 20));
            Assert.Equal(("Revive", 0f), (popup.title.text, Player.player.role.hp));
            TestGame.Click(popup.buttons[0]);
            Assert.Contains("com.game.sdk.AdSDK.playRewardAd(Resurrection)", Sent());
            UACommunication.Instance.Reward("true");
            Assert.True(Engine.RunUntil(() => UIController.Instance.Get(WinName.GameUI).isActive, 10));
            Assert.True(Engine.RunUntil(() => Player.player.role.hp == 1, 8));
            Assert.Equal(100102, BattleController.Instance.mission.missionID);
        }

        [Fact]
        public void LocalizationReadsDownloadedTablesAndSwitches()
        {
            // Before any table is written, keys match regardless of case, and a missing key
            // returns Not_Config!!(title).
            TestGame.Reset();
            Localization.Instance.RefreshLanguageDic();
            Localization loc = Localization.Instance;
            Assert.Equal("Start", loc.GetText("START"));
            Assert.Equal("Not_Config!!(title)", loc.GetText("title"));
            loc.ChangeLanguage("content_ch_s");
            Assert.Equal("开始", loc.GetText("start"));

            string dir = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "lang")).FullName;
            // The English table has a comment line, a value containing '=' and a line with no '='.
            // Only the first '=' splits, so Title reads Night=Fall, and the other lines do not
            // stop the load.
            File.WriteAllText(Path.Combine(dir, "content_en.dat"), "// menu\nTitle=Night=Fall\nno equals sign\n");
            File.WriteAllText(Path.Combine(dir, "content_ch_s.dat"), "title=夜\n");
            loc.RefreshLanguageDic();
            loc = Localization.Instance;
            Assert.Equal("en", loc.CurLanguage);
            Assert.Equal("Night=Fall", loc.GetText("title"));
            loc.SwitchLanguage("ch_s");
            Assert.Equal("夜", loc.GetText("Title"));
            // Switching to fr, which has no table, keeps ch_s both as the current language and as
            // the value saved under KEY_LANG_PLAYER.
            loc.SwitchLanguage("fr");
            Assert.Equal("ch_s", loc.CurLanguage);
            Assert.Equal("ch_s", PlayerPrefs.GetString(Localization.KEY_LANG_PLAYER));
        }
    }
}
