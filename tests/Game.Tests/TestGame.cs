using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;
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
        /// Boots, presses MainUI's start button and runs frames until the level's GameUI is open.
        /// </summary>
        public static void EnterLevel()
        {
            Boot();
            UIController.Instance.Get(WinName.MainUI).GetEntityBase<MainUI>().btnStart.onClick.Invoke();
            Assert.True(Engine.RunUntil(() => InLevel, 20), "the level did not start");
        }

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
}
