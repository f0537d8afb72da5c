using System;
using System.Collections.Generic;
using System.IO;
using FrameWork;
using FrameWork.Battle;
using FrameWork.Chapter;
using FrameWork.Data;
using FrameWork.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests : IDisposable
    {
        readonly StringWriter m_errors = new StringWriter();
        readonly TextWriter m_oldErrors = Console.Error;
        readonly List<string> m_nodes = new List<string>();
        readonly List<string> m_results = new List<string>();
        float m_nodeTime;

        public LevelTests()
        {
            Console.SetError(m_errors);
        }

        public void Dispose()
        {
            Console.SetError(m_oldErrors);
        }

        static BattleController Battle => BattleController.Instance;
        static GameNodeEvent Node => Battle.ctrlProcedure.eventCtrl.currEvent;
        static Role Role => Player.player.role;
        static T View<T>(WinName win) where T : UIViewBase => UIController.Instance.Get(win).GetEntityBase<T>();

        static void Prop(string id) => EventCenter.Dispatch<string, PropsModel>("Event_PropsEvent", id, null);

        void Boot()
        {
            TestGame.Boot();
            m_errors.GetStringBuilder().Clear();
            EventCenter.GetEvent<GameEvent<GameNodeEvent, GameNodeEvent>>("Event_OnNextNode").Register((a, b) =>
            {
                m_nodes.Add((a == null ? "-" : a.ID.ToString()) + ">" + b.ID);
                m_nodeTime = Time.time;
            });
            EventCenter.GetEvent<GameEvent<bool, GameNodeEvent, GameTaskInfo>>("Event_OnTaskResult").Register((r, n, t) => m_results.Add(r + "@" + n.ID));
        }

        void Enter()
        {
            m_nodes.Clear();
            View<MainUI>(WinName.MainUI).btnStart.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => TestGame.InLevel, 20), "the level did not start");
        }

        void Settings()
        {
            View<GameUI>(WinName.GameUI).bagBtn.onClick.Invoke();
            Engine.Step();
            View<KnapsackUI>(WinName.KnapsackUI).settingBtn.onClick.Invoke();
            Engine.Step();
            Assert.True(UIController.Instance.Get(WinName.BattleSetUI).isActive);
        }

        void NoExceptions() => Assert.False(m_errors.ToString().Contains("Exception"), m_errors.ToString());

        [Fact]
        public void StartEntersTheLevelPlacesThePlayerAndRunsTheFirstNode()
        {
            Boot();
            Enter();
            Assert.Equal(100102, Battle.mission.missionID);
            Assert.Equal(new[] { "->0" }, m_nodes);
            Assert.Equal(0, Node.ID);
            Assert.Same(Battle.roleTransform, Role.transform.parent);
            Assert.Equal(new Vector3(0, 0, -1), Role.transform.position);
            Assert.Equal(3, Role.hp);
            Assert.True(Role.lightPoint.gameObject.activeSelf && Role.weaponPoint.gameObject.activeSelf);
            UnityEngine.AudioSource music = GameObject.Find("Music").GetComponent<UnityEngine.AudioSource>();
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal("BG03", music.clip.name);
            NoExceptions();
        }

        [Fact]
        public void OnlyTheNodesSuccessConditionMovesToTheNextNode()
        {
            Boot();
            Enter();
            Prop("101");
            Engine.Run(1);
            Assert.Equal(0, Node.ID);
            Prop("100");
            Engine.Step();
            Assert.Equal(1, Node.ID);
            Assert.Equal(new[] { "->0", "0>1" }, m_nodes);
            Assert.Empty(m_results);
            NoExceptions();
        }

        [Fact]
        public void DeathFailsTheNodeAfterItsCutSceneAndRestartsItWithResurrectionAndOneHpLess()
        {
            Boot();
            Enter();
            Role.ChangeTrans(new Vector3(2, 0, 2), Vector3.zero);
            AIBase ghost = Battle.GetCtrl<BattleAICtrl>().GetAI(ai => true)[0];
            Role.Die(ghost);
            Engine.Run(2);
            Assert.True(Role.isDead);
            Assert.Empty(m_results);
            Assert.Single(Battle.animatorTransform.GetComponentsInChildren<AnimatorObject>());

            Assert.True(Engine.RunUntil(() => m_results.Count > 0, 10));
            Assert.Equal(new[] { "False@0" }, m_results);
            Assert.Equal(2, Role.hp);
            Assert.True(Engine.RunUntil(() => TestGame.InLevel, 10), "the node did not restart");
            Assert.Equal(new Vector3(0, 0, -1), Role.transform.position);
            Assert.False(Role.isDead);
            Assert.Equal(0, Node.ID);
            Assert.Equal(new[] { "->0" }, m_nodes);
            Assert.Empty(Battle.animatorTransform.GetComponentsInChildren<AnimatorObject>());

            Prop("100");
            Engine.Step();
            Assert.Equal(1, Node.ID);
            NoExceptions();
        }

        [Fact]
        public void DyingWithNoHpLeftEndsTheRunInTheMenu()
        {
            Boot();
            Enter();
            for (int hp = 2; hp >= 0; hp--)
            {
                Role.Die(Battle.GetCtrl<BattleAICtrl>().GetAI(ai => true)[0]);
                Assert.True(Engine.RunUntil(() => TestGame.InLevel, 30), "no resurrection at hp " + Role.hp);
                Assert.Equal(hp, Role.hp);
            }
            Role.Die(Battle.GetCtrl<BattleAICtrl>().GetAI(ai => true)[0]);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 30), "the run did not end");
            Assert.Equal(100101, Battle.mission.missionID);
            Assert.Equal(4, m_results.Count);
            NoExceptions();
        }

        [Fact]
        public void CutSceneNodeGoesOnWhenItEndsAndTheWinIsSavedAndOpensTheMenu()
        {
            Boot();
            Enter();
            Prop("100");
            Engine.Step();
            Prop("101");
            Engine.Run(0.5f);
            Assert.Equal(2, Node.ID);
            AnimatorObject scene = Battle.animatorTransform.GetComponentInChildren<AnimatorObject>();
            Assert.Equal("Ending", scene.key);
            Engine.Run(2);
            Assert.Equal(2, Node.ID);

            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10), "the menu did not open");
            Assert.Equal(new[] { "->0", "0>1", "1>2", "2>3", "->0" }, m_nodes);
            Assert.Equal(new[] { "True@3" }, m_results);
            Assert.Equal(100101, Battle.mission.missionID);
            Assert.False(scene);

            TestGame.Boot(false);
            List<PlayerProgressData> rows = DataMgr.Instance.GetSqlService<PlayerProgressData>().WhereList(d => d.missionID == 100102);
            Assert.Equal((int)MissionStation.Complete, Assert.Single(rows).station);
            NoExceptions();
        }

        [Fact]
        public void SettingsPauseContinueAndExitToTheMenu()
        {
            Boot();
            Enter();
            BattleTimerCtrl timer = Battle.GetCtrl<BattleTimerCtrl>();
            Settings();
            Assert.Equal(0, Time.timeScale);
            Assert.True(timer.isPause);

            View<BattleSetUI>(WinName.BattleSetUI).continueBtn.onClick.Invoke();
            Engine.Step();
            Assert.False(timer.isPause);
            Assert.Equal(WinName.KnapsackUI, UIController.Instance.currentUI.winName);
            Assert.Equal(0, Time.timeScale);
            View<KnapsackUI>(WinName.KnapsackUI).closeButton.onClick.Invoke();
            Engine.Step();
            Assert.Equal(1, Time.timeScale);
            Assert.True(TestGame.InLevel);

            Settings();
            View<BattleSetUI>(WinName.BattleSetUI).backBtn.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10), "the menu did not open");
            Assert.Equal(100101, Battle.mission.missionID);
            Assert.Equal(1, Time.timeScale);
            NoExceptions();
        }

        [Fact]
        public void TheMissionStartNodesTimerEndsAfterItsTimeMax()
        {
            Boot();
            Enter();
            float end = -1;
            Battle.GetCtrl<BattleTimerCtrl>().timeClock.OnComplete += () => end = Time.time;
            Assert.True(Engine.RunUntil(() => end > 0, 70));
            Assert.Equal(60, Node.timeMax);
            Assert.InRange(end - m_nodeTime, 59.9f, 60.1f);
        }

        [Fact]
        public void AnUnknownEnterBattleIsLoggedAndTheSequenceGoesOn()
        {
            Boot();
            Enter();
            Battle.ctrlProcedure.eventCtrl.allEvent[1].playerInfo.enterAnim = "NoSuchEntry";
            Prop("100");
            Engine.Step();
            Assert.Contains("No Such EnterBattle type", m_errors.ToString());
            Prop("101");
            Engine.Run(0.5f);
            Assert.Equal("Ending", Battle.animatorTransform.GetComponentInChildren<AnimatorObject>().key);
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10), "the level did not finish");
            NoExceptions();
        }

        [Fact]
        public void EnteringAgainAfterAWinOrAnExitStartsWithOneFreshRole()
        {
            Boot();
            Enter();
            Prop("100");
            Engine.Step();
            Prop("101");
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10));
            Enter();
            Settings();
            View<BattleSetUI>(WinName.BattleSetUI).backBtn.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => TestGame.MenuOpen, 10));
            Role old = Role;
            Enter();
            Assert.False(old);
            Assert.Same(Role, Assert.Single(Battle.roleTransform.GetComponentsInChildren<Role>()));
            Assert.Single(Battle.aiTransform.GetComponentsInChildren<AITransform>());
            Assert.Equal(15, Battle.propsTransform.GetComponentsInChildren<PropsView>().Length);
            Assert.Equal(3, Role.hp);
            Assert.Equal(new[] { "->0" }, m_nodes);
            Prop("100");
            Engine.Step();
            Assert.Equal(1, Node.ID);
            NoExceptions();
        }
    }
}
