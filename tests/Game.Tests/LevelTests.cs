/*
 * Plays the level start to finish through its event nodes. Boot registers listeners that record
 * each node change as "from>to" and each task result as "result@node". Enter clears the record and
 * enters the level, so every test checks only its own sequence. Tests send prop events, tap props
 * or click UI buttons, then step simulated time until the game reaches a state. They cover node
 * changes, death and restart, the ending and saved progress, pausing, leaving, freezing time,
 * re-entering, and the node timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FrameWork;
using FrameWork.Art;
using FrameWork.Battle;
using FrameWork.Chapter;
using FrameWork.Data;
using FrameWork.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : LoggedTests
    {
        /// <summary>
        /// Node changes in order, as "from&gt;to", with "-" when there was no previous node.
        /// </summary>
        readonly List<string> m_nodes = new List<string>();
        readonly List<string> m_results = new List<string>();
        /// <summary>
        /// Time of the latest node change. It measures how long the node timer runs.
        /// </summary>
        float m_nodeTime;

        /// <summary>
        /// Prefix of the analytics class whose calls AndroidJavaClass.Calls records.
        /// </summary>
        const string Umeng = "com.umeng.analytics.game.UMGameAgent.";
        static BattleController Battle => BattleController.Instance;
        static GameNodeEvent Node => Battle.ctrlProcedure.eventCtrl.currEvent;
        static Role Role => Player.player.role;

        void Boot()
        {
            TestGame.Boot();
            // Clears the error log after boot, so error checks see only this test's messages.
            errors.GetStringBuilder().Clear();
            EventCenter.GetEvent<GameEvent<GameNodeEvent, GameNodeEvent>>("Event_OnNextNode").Register((a, b) =>
            {
                m_nodes.Add((a == null ? "-" : a.ID.ToString()) + ">" + b.ID);
                m_nodeTime = Time.time;
            });
            // Task results, as "True@3" or "False@0".
            EventCenter.GetEvent<GameEvent<bool, GameNodeEvent, GameTaskInfo>>("Event_OnTaskResult").Register((r, n, t) => m_results.Add(r + "@" + n.ID));
        }

        void Enter()
        {
            m_nodes.Clear();
            TestGame.EnterLevel(false);
        }

        [Fact]
        public void StartEntersTheLevelPlacesThePlayerAndRunsTheFirstNode()
        {
            Boot();
            Enter();
            Assert.Equal(100102, Battle.mission.missionID);
            Assert.Equal(new[] { "->0" }, m_nodes);
            Assert.Equal(0, Node.ID);
            Assert.Same(Battle.roleTransform, Role.transform.parent);
            // The level starts the player at (0, 0, -1) with 3 hp, carrying a light and a weapon.
            Assert.Equal(new Vector3(0, 0, -1), Role.transform.position);
            Assert.Equal(3, Role.hp);
            Assert.True(Role.lightPoint.gameObject.activeSelf && Role.weaponPoint.gameObject.activeSelf);
            UnityEngine.AudioSource music = GameObject.Find("Music").GetComponent<UnityEngine.AudioSource>();
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal("BG03", music.clip.name);
        }

        [Fact]
        public void OnlyTheNodesSuccessConditionMovesToTheNextNode()
        {
            Boot();
            Enter();
            TestGame.PropEvent("101");
            Engine.Run(1);
            // Prop event "101" has no effect in node 0, even after a second. Only "100" moves on,
            // in a single frame.
            Assert.Equal(0, Node.ID);
            TestGame.PropEvent("100");
            Engine.Step();
            Assert.Equal(1, Node.ID);
            Assert.Equal(new[] { "->0", "0>1" }, m_nodes);
            // Advancing a node reports no task result.
            Assert.Empty(m_results);
        }

        [Fact]
        public void DeathFailsTheNodeAfterItsCutSceneAndRestartsItWithResurrectionAndOneHpLess()
        {
            Boot();
            Enter();
            Role.ChangeTrans(new Vector3(2, 0, 2), Vector3.zero);
            AIBase ghost = Battle.GetCtrl<BattleAICtrl>().GetAI(ai => true)[0];
            // The player is moved next to the ghost first, then killed by it.
            Role.Die(ghost);
            Engine.Run(2);
            Assert.True(Role.isDead);
            Assert.Empty(m_results);
            // Two seconds later the player is still dead, no result has been reported, and exactly
            // one cut scene is playing.
            Assert.Single(Battle.animatorTransform.GetComponentsInChildren<AnimatorObject>());

            Assert.True(Engine.RunUntil(() => m_results.Count > 0, 10));
            Assert.Equal(new[] { "False@0" }, m_results);
            // The node fails once its cut scene is over. The player loses one hp, from 3 to 2.
            Assert.Equal(2, Role.hp);
            Assert.True(Engine.RunUntil(() => TestGame.InLevel, 10), "the node did not restart");
            Assert.Equal(new Vector3(0, 0, -1), Role.transform.position);
            Assert.False(Role.isDead);
            Assert.Equal(0, Node.ID);
            // The restart brings back node 0's position and clears the cut scene, but reports no
            // new node change.
            Assert.Equal(new[] { "->0" }, m_nodes);
            Assert.Empty(Battle.animatorTransform.GetComponentsInChildren<AnimatorObject>());

            TestGame.PropEvent("100");
            Engine.Step();
            // Prop event "100" still advances the restarted node.
            Assert.Equal(1, Node.ID);
        }

        [Fact]
        public void CutSceneNodeGoesOnWhenItEndsAndTheWinIsSavedAndOpensTheCredits()
        {
            Boot();
            Enter();
            AndroidJavaClass.Calls.Clear();
            TestGame.PropEvent("100");
            Engine.Step();
            TestGame.PropEvent("101");
            // Node 1 goes on to node 2, which plays the "Ending" cut scene.
            Engine.Run(0.5f);
            Assert.Equal(2, Node.ID);
            AnimatorObject scene = Battle.animatorTransform.GetComponentInChildren<AnimatorObject>();
            Assert.Equal("Ending", scene.key);
            // The GameOver scene hands the screen back to the UI camera.
            Assert.True(UIController.Instance.component.UICamera.gameObject.activeSelf);
            Engine.Run(2);
            // Node 2 waits for its cut scene and is still current after two seconds.
            Assert.Equal(2, Node.ID);

            Assert.True(Engine.RunUntil(() => TestGame.Showing(WinName.ProducerUI), 10), "the credits did not open");
            Assert.Equal(new[] { "->0", "0>1", "1>2", "2>3" }, m_nodes);
            Assert.Equal(new[] { "True@3" }, m_results);
            Assert.False(scene);
            // The analytics record a zero death count and a victory.
            Assert.Contains(Umeng + "onEventObject(DeadEnd, [DeadCount, 0])", AndroidJavaClass.Calls);
            Assert.Contains(Umeng + "onEvent(Victory)", AndroidJavaClass.Calls);

            // Booting again and reading the stored row shows the win was saved as Complete.
            TestGame.Boot(false);
            List<PlayerProgressData> rows = DataMgr.Instance.GetSqlService<PlayerProgressData>().WhereList(d => d.missionID == 100102);
            Assert.Equal((int)MissionStation.Complete, Assert.Single(rows).station);
        }

        [Fact]
        public void SettingsPauseContinueAndExitToTheMenu()
        {
            Boot();
            Enter();
            BattleTimerCtrl timer = Battle.GetCtrl<BattleTimerCtrl>();
            TestGame.Settings();
            // Settings stop both the game clock and the battle timer.
            Assert.Equal(0, Time.timeScale);
            Assert.True(timer.isPause);

            TestGame.Click(TestGame.View<BattleSetUI>(WinName.BattleSetUI).continueBtn);
            Engine.Step();
            Assert.False(timer.isPause);
            Assert.Equal(WinName.KnapsackUI, UIController.Instance.currentUI.winName);
            // Continue unpauses the timer but leaves the knapsack open with time still stopped.
            // Only closing the knapsack restores time scale 1.
            Assert.Equal(0, Time.timeScale);
            TestGame.Click(TestGame.View<KnapsackUI>(WinName.KnapsackUI).closeButton);
            Engine.Step();
            Assert.Equal(1, Time.timeScale);
            Assert.True(TestGame.InLevel);

            TestGame.Settings();
            TestGame.Click(TestGame.View<BattleSetUI>(WinName.BattleSetUI).backBtn);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10), "the menu did not open");
            Assert.Equal(new[] { WinName.MainUI }, UIController.Instance.winList.Select(w => w.winName));
            // Back at the menu, the mission is 100101 and time runs normally.
            Assert.Equal(100101, Battle.mission.missionID);
            Assert.Equal(1, Time.timeScale);
            // The level's exit steps ran: its player controller no longer hears the props.
            var props = EventCenter.GetEvent<GameEvent<string, PropsModel>>(ConstKey.Event_PropsEvent);
            // Reads the private delegate behind the props event through reflection to see who
            // still listens.
            var heard = (Delegate)props.GetType().GetField("m_action", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(props);
            Assert.DoesNotContain(heard.GetInvocationList(), d => d.Target is BattlePlayerCtrl);
        }

        [Fact]
        public void LeavingWithTheCupInHandFromTheCabinetDropsEveryBuff()
        {
            Boot();
            Enter();
            TestGame.TapProp(4);
            TestGame.TapProp(3);
            // The role is kept in a local, because leaving may change what Player.player.role
            // returns.
            Role role = Role;
            // Tapping prop 4 and then prop 3 gives the ThrowWeapon and Hide buffs, in that order.
            Assert.Equal(new[] { BuffID.ThrowWeapon, BuffID.Hide }, role.buff.Select(b => b.buffID));
            TestGame.Settings();
            TestGame.Click(TestGame.View<BattleSetUI>(WinName.BattleSetUI).backBtn);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10), "the menu did not open");
            Assert.Empty(role.buff);
        }

        [Fact]
        public void ACurvedFreezeAboveOrderZeroEndsByItself()
        {
            Boot();
            Enter();
            Battle.GetCtrl<BattleTimerCtrl>().FreezeEnvironment(0.2f, 1, false, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)), 0.5f);
            Engine.Run(0.3f);
            // Time is still slowed 0.3 seconds into the freeze.
            Assert.True(Time.timeScale < 1);
            Engine.Run(0.5f);
            // By 0.8 seconds time scale is back to 1 without any unfreeze call.
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void EnteringTwiceWhileTheSceneLoadsLoadsTheLevelOnce()
        {
            Boot();
            Engine.Run(0.5f);
            m_nodes.Clear();
            Battle.EnterBattle(100102, false);
            // The second call arrives while the first is still loading the scene.
            Battle.EnterBattle(100102, false);
            Assert.True(Engine.RunUntil(() => TestGame.InLevel, 20), "the level did not start");
            Engine.Run(1);
            Assert.Equal(new[] { "->0" }, m_nodes);
            // Only one node start and one role after both calls.
            Assert.Single(Battle.roleTransform.GetComponentsInChildren<Role>());
        }

        [Fact]
        public void TheMissionStartNodesTimerEndsAfterItsTimeMax()
        {
            Boot();
            Enter();
            float end = -1;
            Battle.GetCtrl<BattleTimerCtrl>().timeClock.OnComplete += () => end = Time.time;
            // Waits up to 70 simulated seconds for the node timer to complete.
            Assert.True(Engine.RunUntil(() => end > 0, 70));
            Assert.Equal(60, Node.timeMax);
            // The timer completes 60 seconds (Node.timeMax) after node 0 started, within 0.1
            // seconds.
            Assert.InRange(end - m_nodeTime, 59.9f, 60.1f);
        }

        [Fact]
        public void AnUnknownEnterBattleIsLoggedAndTheSequenceGoesOn()
        {
            Boot();
            Enter();
            // Gives node 1 an entry animation name the game does not know.
            Battle.ctrlProcedure.eventCtrl.allEvent[1].playerInfo.enterAnim = "NoSuchEntry";
            TestGame.PropEvent("100");
            Engine.Run(0.1f);
            // The unknown name is only logged. Prop event "101" still reaches the ending and the
            // credits.
            Assert.Contains("No Such EnterBattle type", errors.ToString());
            TestGame.PropEvent("101");
            Engine.Run(0.5f);
            Assert.Equal("Ending", Battle.animatorTransform.GetComponentInChildren<AnimatorObject>().key);
            Assert.True(Engine.RunUntil(() => TestGame.Showing(WinName.ProducerUI), 10), "the level did not finish");
        }

        [Fact]
        public void EnteringAgainAfterAWinOrAnExitStartsWithOneFreshRole()
        {
            Boot();
            Enter();
            TestGame.PropEvent("100");
            Engine.Run(0.1f);
            TestGame.PropEvent("101");
            // Win first, then go back to the menu through the victory screen.
            Assert.True(Engine.RunUntil(() => TestGame.Showing(WinName.VictoryUI), 20));
            TestGame.Click(TestGame.View<VictoryUI>(WinName.VictoryUI).backBtn);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10));
            Enter();
            BattleEffectCtrl effects = Battle.GetCtrl<BattleEffectCtrl>();
            // Plays an effect before leaving, to check it plays again after the next entry.
            effects.Play(EffectName.CupHit, Battle.effectTransform);
            Engine.Run(1.5f);
            Role old = Role;
            TestGame.Settings();
            TestGame.Click(TestGame.View<BattleSetUI>(WinName.BattleSetUI).backBtn);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10));
            Enter();
            // The old role was destroyed, and the new level holds exactly one role, the current
            // one.
            Assert.False(old);
            Assert.Same(Role, Assert.Single(Battle.roleTransform.GetComponentsInChildren<Role>()));
            Assert.Single(Battle.aiTransform.GetComponentsInChildren<AITransform>());
            Assert.Equal(25, Battle.propsTransform.GetComponentsInChildren<PropsView>().Length); // 27 props, two of them start hidden
            // Re-entering restores the full 3 hp.
            Assert.Equal(3, Role.hp);
            EffectBase hit = Battle.GetCtrl<BattleEffectCtrl>().Play(EffectName.CupHit, Battle.effectTransform).effect;
            // The effect played before the exit can be played again and is active.
            Assert.True(hit && hit.gameObject.activeInHierarchy);
            Assert.Equal(new[] { "->0" }, m_nodes);
            TestGame.PropEvent("100");
            Engine.Step();
            // Nodes start over from 0, and prop event "100" advances as in a first entry.
            Assert.Equal(1, Node.ID);
        }
    }
}
