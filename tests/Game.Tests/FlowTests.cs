/*
 * Covers smaller behaviours across the game flow. Bonus objects sort by their order field. The
 * sound switch in the settings mutes effects and looping props but leaves the music playing. A
 * death in node one revives the player at another spot with one hp less and keeps the node. The
 * tests drive the game through TestGame clicks and prop events, then step frames with Engine until
 * a condition holds.
 */
using System.Linq;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FlowTests : LoggedTests
    {
        static BattleController Battle => BattleController.Instance;
        static Role Role => Player.player.role;
        /// <summary>
        /// The AI of the first entry in the current node's AI table, or null when there is none.
        /// </summary>
        static AIBase Ghost => Battle.GetCtrl<BattleAICtrl>().curNodeAI.Values.FirstOrDefault()?.ai;

        static float MusicVolume => GameObject.Find("Music").GetComponent<UnityEngine.AudioSource>().volume;

        [Fact]
        public void BonusesSortByOrder()
        {
            var list = new System.Collections.Generic.List<Bonus> { new Bonus { order = 5 }, new Bonus { order = 2 }, new Bonus { order = 9 }, new Bonus { order = 3 } };
            list.Sort();
            Assert.Equal(new[] { 2, 3, 5, 9 }, list.Select(b => b.order));
        }

        [Fact]
        public void TheSoundSwitchSilencesTheSoundsAndLeavesTheMusic()
        {
            TestGame.Boot();
            TestGame.Click(TestGame.View<MainUI>(WinName.MainUI).btnSet);
            SetUI set = TestGame.View<SetUI>(WinName.SetUI);
            TestGame.Click(set.soundBtn);
            Assert.False(set.soundOn.activeSelf);
            // Music keeps full volume after the switch, both in the menu and in the level.
            Assert.Equal(1, MusicVolume);
            TestGame.Click(set.backBtn);
            TestGame.EnterLevel(false);
            Assert.Equal(1, MusicVolume);
            // A prop's looping sound keeps playing but at volume zero.
            UnityEngine.AudioSource ring = TestGame.PropView(10).GetComponent<UnityEngine.AudioSource>();
            Assert.True(ring.isPlaying);
            Assert.Equal(0, ring.volume);
            // A one-shot sound is silent from the frame it is made.
            TestGame.TapProp(1);
            TestGame.Click(TestGame.View<LookUpUI>(WinName.LookUpUI).tackBtn);
            Assert.True(Engine.RunUntil(() => GameObject.Find("TakeProp"), 1));
            Assert.Equal(0, GameObject.Find("TakeProp").GetComponent<UnityEngine.AudioSource>().volume);
        }

        [Fact]
        public void ADeathInNodeOneRevivesThePlayerAwayFromTheGhost()
        {
            TestGame.EnterLevel();
            AIBase first = Ghost, ghost = null;
            TestGame.PropEvent("100");
            // Advancing to node one replaces the ghost. The wait lasts until a different AI exists
            // and its controller is set.
            Assert.True(Engine.RunUntil(() => (ghost = Ghost) != first && ghost?.AiCtrl != null, 10));
            Transform view = ghost.view.transform;
            // Places the player 1.9 units in front of the new ghost, turned to face it, which
            // kills the player on the next frame.
            Role.ChangeTrans(view.position + view.forward * 1.9f, new Vector3(0, 180, 0));
            Engine.Step();
            Assert.True(Role.isDead);
            Assert.True(Engine.RunUntil(() => !Role.isDead && TestGame.InLevel, 20), "the player was not revived");
            // The revive point (0, 0, -12) differs from the level's start at (0, 0, -1). The
            // player keeps 2 of the 3 hp a level starts with.
            Assert.Equal(new Vector3(0, 0, -12), Role.transform.position);
            Assert.Equal(2, Role.hp);
            Engine.Run(20);
            Assert.False(Role.isDead);
            Assert.Equal(2, Role.hp);
            // After 20 more seconds the player is still alive and the level is still on node 1, so
            // the revive did not restart the node.
            Assert.Equal(1, Battle.ctrlProcedure.eventCtrl.currEvent.ID);
        }
    }
}
