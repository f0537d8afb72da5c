using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Boots the game from GamePlay on the engine stand-in's frame loop, as the host does, after clearing
    /// what the last test left in the engine and in the game's statics.
    /// </summary>
    public static class TestGame
    {
        static readonly string DataDir = Path.Combine(Path.GetTempPath(), "GameTests-" + Environment.ProcessId);

        public static void Boot(bool freshData = true)
        {
            Reset(freshData);
            new GameObject("GamePlay").AddComponent<GamePlay>();
            Assert.True(Engine.RunUntil(() => MenuOpen, 15), "MainUI did not open");
        }

        public static bool InLevel
        {
            get { return BattleController.Instance.gameStation == GameStation.Battle && UIController.Instance.currentUI?.winName == WinName.GameUI; }
        }

        /// <summary>
        /// Boots (unless booted already), presses MainUI's start button and runs frames until the level's GameUI is open.
        /// </summary>
        public static void EnterLevel(bool boot = true)
        {
            if (boot)
            {
                Boot();
            }
            Click(View<MainUI>(WinName.MainUI).btnStart);
            Assert.True(Engine.RunUntil(() => InLevel, 20), "the level did not start");
        }

        // Opens the in-level settings window through the backpack, as the player does.
        public static void Settings()
        {
            Click(View<GameUI>(WinName.GameUI).bagBtn);
            Engine.Step();
            Click(View<KnapsackUI>(WinName.KnapsackUI).settingBtn);
            Engine.Step();
            Assert.Same(UIController.Instance.Get(WinName.BattleSetUI), UIController.Instance.currentUI);
        }

        public static T View<T>(WinName win) where T : UIViewBase => UIController.Instance.Get(win).GetEntityBase<T>();

        public static void Click(Button button) => button.OnPointerClick(new PointerEventData(null));

        // What a prop sends when it fires the event id.
        public static void PropEvent(string id) => EventCenter.Dispatch<string, PropsModel>(ConstKey.Event_PropsEvent, id, null);

        // The ids of the prop events sent from now on.
        public static List<string> SentPropEvents()
        {
            var sent = new List<string>();
            EventCenter.GetEvent<GameEvent<string, PropsModel>>(ConstKey.Event_PropsEvent).Register((id, m) => sent.Add(id));
            return sent;
        }

        public static PropsView PropView(int id) => BattleController.Instance.GetCtrl<BattlePropsCtrl>().GetProps(id).view;

        public static InteractionUIItem Marker(PropsView prop) => InteractionUICtrl.Instance.refreshList.FirstOrDefault(i => i.prop == prop);

        public static void StandBefore(PropsView prop)
        {
            Player.player.role.ChangeTrans(prop.transform.position - new Vector3(0, 0, 1), Vector3.zero);
            Engine.Run(0.3f);
        }

        // Stands the role a metre before prop id, facing it, and taps the hand of its marker.
        public static void TapProp(int id)
        {
            StandBefore(PropView(id));
            Click(Marker(PropView(id)).hand.GetComponent<UIBtnBase>());
            Engine.Run(0.3f);
        }

        // Taps prop id and presses LookUpUI's take button.
        public static void TakeProp(int id)
        {
            TapProp(id);
            Click(View<LookUpUI>(WinName.LookUpUI).tackBtn);
            Engine.Run(0.2f);
        }

        public static bool Showing(WinName win) => UIController.Instance.currentUI?.winName == win;

        public static bool MenuOpen
        {
            get
            {
                UIModel ui = UIController.Instance.currentUI;
                return ui != null && ui.winName == WinName.MainUI && ui.isActive;
            }
        }

        public static void Reset(bool freshData = true)
        {
            // Finalizers of the last test's objects (LadyGhost's) run now, not in the middle of this test.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Engine.Reset();
            if (freshData && Directory.Exists(DataDir))
            {
                Directory.Delete(DataDir, true);
            }
            Application.persistentDataPath = DataDir;
            Assembly game = typeof(GamePlay).Assembly;
            foreach (Type t in game.GetTypes())
            {
                Type b = t.BaseType;
                if (b != null && b.IsGenericType && (b.GetGenericTypeDefinition() == typeof(Singleton<>) || b.GetGenericTypeDefinition() == typeof(MonoSingleton<>)))
                {
                    b.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                }
            }
            ((System.Collections.IDictionary)typeof(EventCenter).GetField("m_events", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            FrameWork.Battle.MapSceneProps.propsList.Clear();
            AnimatorObject.finishAnimator.Clear();
            FrameWork.AudioSource.audioDic.Clear();
            Player.player = new Player();
            InteractionUICtrl.Instance = null;
            AndroidJavaClass.Calls.Clear();
        }
    }

    /// <summary>
    /// Catches what the game logs to the error output during a test, and fails the test on a logged exception.
    /// </summary>
    public abstract class LoggedTests : IDisposable
    {
        readonly TextWriter m_old = Console.Error;
        protected readonly StringWriter errors = new StringWriter();

        protected LoggedTests()
        {
            Console.SetError(errors);
        }

        public void Dispose()
        {
            Console.SetError(m_old);
            Assert.False(errors.ToString().Contains("Exception"), errors.ToString());
        }
    }
}
