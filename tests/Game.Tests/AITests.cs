/*
 * Drives the game end to end through TestGame and the stub engine to check the ghost AI: spawning
 * and patrol, hearing footsteps and a thrown cup, sight that walls block, the threat cooldown,
 * killing and respawning the player, the scripted events and other creatures of node 1, the
 * release of node 0's ghost, and death by taser. Each test enters the level and moves the player
 * with Role.ChangeTrans into or out of the ghost's senses. It then advances time with Engine.Step,
 * Run or RunUntil and asserts on the AI state. The static properties read the current ghost afresh
 * on every use, because a node change replaces it.
 */
using System;
using System.Linq;
using FrameWork;
using FrameWork.Battle;
using FrameWork.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class AITests : LoggedTests
    {
        static BattleController Battle => BattleController.Instance;
        static Role Role => Player.player.role;
        /// <summary>
        /// The first AI of the current node; each null-conditional step lets it read null before
        /// the battle and its AI control exist, so RunUntil can poll it from boot.
        /// </summary>
        static AIBase Ghost => Battle.ctrlProcedure?.GetCtrl<BattleAICtrl>()?.curNodeAI.Values.FirstOrDefault()?.ai;
        static Transform View => Ghost.view.transform;
        static AIAnimState Anim => Ghost.AiCtrl.AnimCtrl.currentAnim;
        /// <summary>
        /// Positions count as equal within 0.05 units by default, since a patrol never lands
        /// exactly on its points.
        /// </summary>
        static bool Near(Vector3 a, Vector3 b, float d = 0.05f) => Vector3.Distance(a, b) < d;

        // Enters the level, puts the player out of the ghost's sight and hearing and waits for the ghost to walk toward its first patrol point.
        static void EnterLevelAndWaitForPatrol()
        {
            TestGame.EnterLevel();
            // (-40, 0, -40) is the spot the tests use to keep the player out of the ghost's sight
            // and hearing.
            Role.ChangeTrans(new Vector3(-40, 0, -40), Vector3.zero);
            // The wait ends once the ghost faces +z (forward.z above 0.99) while it is still short
            // of z 11.5, that is, after it has turned from its spawn at (10, 0, 10) toward (10, 0,
            // 15) but before it gets there.
            Assert.True(Engine.RunUntil(() => View.forward.z > 0.99f && View.position.z < 11.5f, 15));
        }

        static GameUI Hud => TestGame.View<GameUI>(WinName.GameUI);

        // A tap on the move stick: one footstep.
        static void Step()
        {
            Hud.leftJoyStick.OnPointerDown(new PointerEventData(null));
            Hud.leftJoyStick.OnPointerUp(new PointerEventData(null));
        }

        [Fact]
        public void GhostAppearsAtItsCreatPointAndWalksItsPatrol()
        {
            TestGame.Boot();
            TestGame.Click(TestGame.View<MainUI>(WinName.MainUI).btnStart);
            // The ghost is checked only once its view exists: its class, the name of its cloned
            // body, its parent under the battle's aiTransform, its spawn point, and a yaw of 90
            // degrees within 5.
            Assert.True(Engine.RunUntil(() => Ghost?.view != null, 20));
            Assert.IsType<LadyGhost>(Ghost);
            Assert.Equal("MWife(Clone)", View.name);
            Assert.Same(Battle.aiTransform, View.parent);
            Assert.True(Near(View.position, new Vector3(10, 0, 10)), View.position.ToString());
            Assert.True(Math.Abs(View.eulerAngles.y - 90) < 5, View.eulerAngles.ToString());
            Assert.True(Engine.RunUntil(() => Battle.gameStation == GameStation.Battle, 20));
            // The patrol is checked only after the battle state is reached and the player is moved
            // away, so neither sight nor hearing interrupts the route.
            Role.ChangeTrans(new Vector3(-40, 0, -40), Vector3.zero);
            Assert.True(Engine.RunUntil(() => Near(View.position, new Vector3(10, 0, 15)), 10));
            // One frame after it reaches (10, 0, 15) the ghost plays Check there; it then walks
            // back to (10, 0, 10) and out again, which shows the route repeats.
            Engine.Step();
            Assert.Equal(AIAnimState.Check, Anim);
            Assert.True(Engine.RunUntil(() => Near(View.position, new Vector3(10, 0, 10)), 10));
            Assert.True(Engine.RunUntil(() => Near(View.position, new Vector3(10, 0, 15)), 10));
        }

        [Fact]
        public void GhostHearsAFootstepWithinItsRadius()
        {
            EnterLevelAndWaitForPatrol();
            // Behind the ghost and one unit beyond walkAudioRadius, so it can neither see nor hear
            // the step; it keeps walking and its ExceptionPosition stays zero.
            Role.ChangeTrans(View.position - View.forward * (Role.walkAudioRadius + 1), Vector3.zero);
            Step();
            Engine.Run(0.3f);
            Assert.Equal(AIAnimState.Walk, Anim);
            Assert.Equal(Vector3.zero, Ghost.AiCtrl.FightingCtrl.ExceptionPosition);
            // Half a unit inside the radius, still behind it: a single frame is enough for the
            // ghost to threaten and to store the exact spot of the step.
            Role.ChangeTrans(View.position - View.forward * (Role.walkAudioRadius - 0.5f), Vector3.zero);
            Vector3 step = Role.transform.position;
            Step();
            Engine.Step();
            Assert.Equal(AIAnimState.Threaten, Anim);
            Assert.Equal(step, Ghost.AiCtrl.FightingCtrl.ExceptionPosition);
            // The threat is cut short by the sight of the player; the patrol walks on all the same.
            Vector3 from = View.position;
            // More than 0.5 units covered in one second shows the ghost moved on rather than stood
            // through the threat.
            Engine.Run(1);
            Assert.True(Vector3.Distance(from, View.position) > 0.5f, View.position.ToString());
        }

        [Fact]
        public void GhostHearsAThrownCupLandWithinItsRadius()
        {
            EnterLevelAndWaitForPatrol();
            TestGame.TapProp(4);
            // The wall spans x 6.5 to 7.5 and z 2 to 22, 4 high, between the player at x -12 and
            // the ghost's route at x 10, so the cup thrown along +x (yaw 90) lands against it.
            BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
            wall.transform.position = new Vector3(7, 1, 12);
            wall.size = new Vector3(1, 4, 20);
            Role.ChangeTrans(new Vector3(-12, 0, 12), new Vector3(0, 90, 0));
            Engine.Step();
            // Still Walk before the throw, which shows the player's own spot at x -12 is heard as
            // nothing.
            Assert.Equal(AIAnimState.Walk, Anim);
            TestGame.Click(Hud.throwBtn);
            Assert.True(Engine.RunUntil(() => Anim == AIAnimState.Threaten, 3));
            Vector3 heard = Ghost.AiCtrl.FightingCtrl.ExceptionPosition;
            // The heard point lies on the player's side of the wall (x 6 to 7) and level with the
            // throw (z 12 to one decimal), so the ghost hears where the cup landed, not where it
            // was thrown from.
            Assert.InRange(heard.x, 6, 7);
            Assert.Equal(12, heard.z, 1);
        }

        [Fact]
        public void GhostSeesThePlayerInFrontUnlessAWallIsBetween()
        {
            EnterLevelAndWaitForPatrol();
            Vector3 p = View.position;
            BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
            // The box covers x 1.5 to 2.5 and z 1.2 to 3.2 from the ghost, so it cuts the diagonal
            // sight line from the ghost to the player, which passes (2, 2).
            wall.transform.position = p + new Vector3(2, 0, 2.2f);
            wall.size = new Vector3(1, 3, 2);
            Role.ChangeTrans(p + new Vector3(4, 0, 4), Vector3.zero);
            Engine.Run(0.3f);
            Assert.Null(Ghost.AiCtrl.FightingCtrl.Target);
            Assert.Equal(AIAnimState.Walk, Anim);
            // Removing the wall alone, with the player left where they are, turns the ghost's
            // state from Walk to Threaten with the player as Target.
            UnityEngine.Object.Destroy(wall.gameObject);
            Engine.Run(0.3f);
            Assert.Same(Role, Ghost.AiCtrl.FightingCtrl.Target);
            Assert.Equal(AIAnimState.Threaten, Anim);
        }

        [Fact]
        public void GhostThatSawThePlayerLosesThemBehindAWallAndPatrolsOn()
        {
            EnterLevelAndWaitForPatrol();
            Vector3 p = View.position;
            Role.ChangeTrans(p + new Vector3(4, 0, 4), Vector3.zero);
            Engine.Step();
            Assert.Equal(AIAnimState.Threaten, Anim);
            BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
            wall.transform.position = p + new Vector3(2, 0, 2.2f);
            wall.size = new Vector3(1, 3, 2);
            // The same box as above is placed after the ghost has seen the player, and the ghost
            // must drop to Walk within two seconds.
            Assert.True(Engine.RunUntil(() => Anim == AIAnimState.Walk, 2));
            // MissTargetPosition is where the player stood when the wall hid them; the player has
            // not moved since.
            Assert.Equal(Role.transform.position, Ghost.AiCtrl.FightingCtrl.MissTargetPosition);
            // The player runs off in the open, out of sight: the ghost walks its route on.
            Role.ChangeTrans(new Vector3(-40, 0, -40), Vector3.zero);
            Assert.True(Engine.RunUntil(() => Near(View.position, new Vector3(10, 0, 15)), 10));
            Assert.True(Engine.RunUntil(() => Near(View.position, new Vector3(10, 0, 10)), 10));
        }

        [Fact]
        public void GhostThreatensInFullAgainOnceItsCooldownIsOver()
        {
            EnterLevelAndWaitForPatrol();
            Role.ChangeTrans(View.position + View.forward * 4, Vector3.zero);
            Engine.Step();
            Assert.Equal(AIAnimState.Threaten, Anim);
            Role.ChangeTrans(new Vector3(-40, 0, -40), Vector3.zero);
            // Two seconds is less than the threat cooldown, so the sighting that follows must not
            // start a new threat.
            Engine.Run(2);
            // Seen again within the cooldown: no threat, the ghost walks on.
            Role.ChangeTrans(View.position + View.forward * 4, Vector3.zero);
            Engine.Run(0.5f);
            Assert.Equal(AIAnimState.Walk, Anim);
            Role.ChangeTrans(new Vector3(-40, 0, -40), Vector3.zero);
            // canThreaten turning true marks the end of the cooldown, and waiting for it keeps the
            // test independent of its length.
            Assert.True(Engine.RunUntil(() => Ghost.AiCtrl.FightingCtrl.canThreaten, 10));
            Role.ChangeTrans(View.position + View.forward * 4, Vector3.zero);
            Engine.Run(0.5f);
            Assert.Equal(AIAnimState.Threaten, Anim);
        }

        [Fact]
        public void PlayerInReachDiesAndRespawnsWithOneHpLess()
        {
            EnterLevelAndWaitForPatrol();
            string scene = null;
            // Captures the name of each node animation that finishes, so the test can wait for the
            // ghost's attack scene.
            EventCenter.GetEvent<GameEvent<string>>("Event_NodeAnimatorFinish").Register(n => scene = n);
            Assert.Equal(3, Role.hp);
            // 1.5 units in front and turned 180 degrees to face the ghost: close enough that one
            // frame kills the player and hides the ghost's body.
            Role.ChangeTrans(View.position + View.forward * 1.5f, new Vector3(0, 180, 0));
            Engine.Step();
            Assert.True(Role.isDead);
            Assert.False(Ghost.view.gameObject.activeSelf);
            Assert.True(Engine.RunUntil(() => scene == "MWifeAttack", 5));
            // The player counts as respawned once alive with GameUI shown again; hp falls from 3
            // to 2, event 0 is current again, and the ghost's body is shown.
            Assert.True(Engine.RunUntil(() => !Role.isDead && UIController.Instance.currentUI?.winName == WinName.GameUI, 20));
            Assert.Equal(2, Role.hp);
            Assert.Equal(0, Battle.ctrlProcedure.eventCtrl.currEvent.ID);
            Assert.True(Ghost.view.gameObject.activeSelf);
        }

        // Opens node 0's door with its key, as the player does, and waits for node 1's ghosts; gives node 0's ghost, weakly held.
        static WeakReference EnterNodeOne(bool enter = true)
        {
            if (enter)
            {
                TestGame.EnterLevel();
            }
            AIBase first = Ghost;
            TestGame.TakeProp(1);
            TestGame.TapProp(2);
            TestGame.Click(TestGame.View<KnapsackUI>(WinName.KnapsackUI).useButton);
            Assert.True(Engine.RunUntil(() => Ghost != first && Ghost?.view != null, 5));
            // Node 0's ghost is held only in this frame, which has returned, so no local of the
            // caller roots it when the GC runs.
            return new WeakReference(first);
        }

        [Fact]
        public void NodeZerosGhostIsLetGoOnceNodeOneReplacesIt()
        {
            WeakReference first = EnterNodeOne();
            // Time passes before the collection, and GC.WaitForPendingFinalizers lets finalizers
            // finish; any reference still left in events, statics or the AI controllers keeps the
            // ghost alive and fails the test.
            Engine.Run(1.1f);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.False(first.IsAlive);
        }

        /// <summary>
        /// Reads the AI stored under id in the current node through Battle.GetCtrl, whereas Ghost
        /// goes through ctrlProcedure and takes the first entry.
        /// </summary>
        static AIBase NodeAI(int id) => Battle.GetCtrl<BattleAICtrl>().curNodeAI[id].ai;

        [Fact]
        public void PropsOfNodeOneSendTheScriptedEventsToItsGhost()
        {
            EnterNodeOne();
            Vector3 creat = new Vector3(10, 0, 20);
            // (10, 0, 20) is node 1's spawn, and the ghost must still stand there after a second,
            // before any prop event.
            Engine.Run(1);
            Assert.Equal(creat, View.position);
            // Props 40 to 44 each fire one scripted event in turn: walk off (z drops below 19.6),
            // hide, show, move to y -1000, then swap the body.
            TestGame.TakeProp(40);
            Engine.Run(0.5f);
            Assert.Equal(AIAnimState.Walk, Anim);
            Assert.True(View.position.z < 19.6f);
            TestGame.TakeProp(41);
            Assert.True(Engine.RunUntil(() => !Ghost.view.IsActive(), 1));
            TestGame.TakeProp(42);
            Assert.True(Engine.RunUntil(() => Ghost.view.IsActive(), 1));
            TestGame.TakeProp(43);
            Assert.True(Engine.RunUntil(() => View.position.y == -1000, 1));
            AITransform old = Ghost.view;
            TestGame.TakeProp(44);
            Assert.True(Engine.RunUntil(() => Ghost.view != old, 1));
            // The old view reads false as a destroyed Unity object; three AITransforms stay under
            // aiTransform, and the new body stands at the spawn point.
            Assert.False(old);
            Assert.Equal(3, Battle.aiTransform.GetComponentsInChildren<AITransform>().Length);
            Assert.Equal(creat, View.position);
            // The new body walks its route by its own tree.
            Engine.Run(1);
            Assert.Equal(AIAnimState.Walk, Anim);
            Assert.True(View.position.z < 19.5f, View.position.ToString());
        }

        [Fact]
        public void AHiddenGhostShownByEvent10PlaysItsAnimationBeforeItsRouteStarts()
        {
            TestGame.EnterLevel();
            // Node 1's ghost starts hidden with its tree on, and event 10 shows it being born.
            GameTaskAIInfo data = Battle.ctrlProcedure.eventCtrl.currEvent.nextTask[0].aiInfo.AiItem[0];
            data.isHide = true;
            data.registerEvent.RemoveAll(e => e.ID == "122");
            data.registerEvent.Find(e => e.ID == "110").eventArgs[0].arg2 = "M_wife_born";
            EnterNodeOne(false);
            TestGame.TakeProp(42);
            Assert.True(Engine.RunUntil(() => Ghost.view.IsActive(), 1));
            Assert.Equal(AIAnimState.Specified, Anim);
            // Still Specified after 0.8 seconds but Walk within half a second more, so the route
            // waits for the animation to finish.
            Engine.Run(0.8f);
            Assert.Equal(AIAnimState.Specified, Anim);
            Assert.True(Engine.RunUntil(() => Anim == AIAnimState.Walk, 0.5f));
        }

        [Fact]
        public void GhostGotUpByEvent13IdlesSwitchingItsIdleAnimationUntilItSeesThePlayer()
        {
            EnterNodeOne();
            TestGame.TakeProp(45);
            Assert.Equal(AIAnimState.Specified, Anim);
            Assert.True(Engine.RunUntil(() => Anim == AIAnimState.Idle, 5));
            // Prop 45 gets the ghost up under the Default_LadyGhost2 tree, which idles; seeing the
            // player switches it to Default_LadyGhost1.
            Assert.Equal(BehaviorName.Default_LadyGhost2, Ghost.AiCtrl.BehavCtrl.BtInfo.BtName);
            Animator animator = Ghost.view.GetComponent<Animator>();
            // Each switch plays the other idle state from its start.
            for (int i = 0; i < 2; i++)
            {
                // normalizedTime counts whole loops, so above 9.7 after 9.8 seconds the state has
                // kept looping, and a drop below 0.5 shows a switch that starts the other idle
                // state from its beginning.
                Engine.Run(9.8f);
                Assert.True(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 9.7f);
                Assert.True(Engine.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f, 0.5f));
                Assert.Equal(AIAnimState.Idle, Anim);
            }
            Role.ChangeTrans(View.position + View.forward * 5, Vector3.zero);
            Engine.Run(0.2f);
            Assert.Equal(BehaviorName.Default_LadyGhost1, Ghost.AiCtrl.BehavCtrl.BtInfo.BtName);
            Assert.Equal(AIAnimState.Threaten, Anim);
        }

        [Fact]
        public void TheLittleGirlOfNodeOneWalksHerRouteAndLooksUpAtThePlayerSheSees()
        {
            EnterNodeOne();
            AIBase girl = NodeAI(2);
            Assert.IsType<LittleGirl>(girl);
            Transform v = girl.view.transform;
            Assert.Equal("MGirl(Clone)", v.name);
            // Her route takes her to (-10, 0, 45), where she idles one frame before going on to
            // (-10, 0, 50).
            Assert.True(Engine.RunUntil(() => Near(v.position, new Vector3(-10, 0, 45)), 10));
            Engine.Step();
            Assert.Equal(AIAnimState.Idle, girl.AiCtrl.AnimCtrl.currentAnim);
            Assert.True(Engine.RunUntil(() => Near(v.position, new Vector3(-10, 0, 50)), 10));
            // Handheld.vibrations counts vibrations, so the sighting must add exactly one.
            int shakes = Handheld.vibrations;
            Role.ChangeTrans(v.position + v.forward * 5, Vector3.zero);
            Engine.Run(0.05f);
            Assert.Equal(AIAnimState.Specified, girl.AiCtrl.AnimCtrl.currentAnim);
            // Her picture pops up on GameUI with a shake, then hides when its tween ends.
            Assert.True(Hud.girlUI.activeSelf);
            Assert.Equal(shakes + 1, Handheld.vibrations);
            Assert.True(Engine.RunUntil(() => !Hud.girlUI.activeSelf, 0.5f));
        }

        [Fact]
        public void TheFishOfNodeOneSwimsItsRouteToAndFroWithoutStopping()
        {
            EnterNodeOne();
            AIBase fish = NodeAI(3);
            Assert.IsType<Fish>(fish);
            Transform v = fish.view.transform;
            Assert.Equal("Fish(Clone)", v.name);
            Assert.True(Engine.RunUntil(() => Near(v.position, new Vector3(35, 0, 50)), 10));
            // The leg from x 35 back to x 30 must take at most 5.2 seconds, which leaves no time
            // for a stop at the turn.
            Assert.True(Engine.RunUntil(() => Near(v.position, new Vector3(30, 0, 50)), 5.2f));
        }

        [Fact]
        public void TaserHitPlaysTheGhostsDeathAndUnloadsIt()
        {
            EnterLevelAndWaitForPatrol();
            // Props 9 and 8 are taken and tapped before the fire button is pressed; the player
            // stands 5 units in front of the ghost, turned to face it.
            TestGame.TakeProp(9);
            TestGame.TapProp(8);
            AIBase ghost = Ghost;
            Role.ChangeTrans(View.position + View.forward * 5, View.eulerAngles + new Vector3(0, 180, 0));
            TestGame.Click(Hud.fireBtn);
            // The hit marks the ghost dead at once; the Death state shows on the next frame.
            Assert.True(ghost.isDead);
            Engine.Step();
            Assert.Equal(AIAnimState.Death, Anim);
            // A second taser hit during the fade does not start the death over.
            ghost.OnHit(TestGame.PropView(8));
            // The material is kept before the unload, so its _Alpha can still be read once the
            // view is gone; it must read 1 after the unload.
            Material skin = ghost.view.Render.GetComponent<SkinnedMeshRenderer>().material;
            Assert.True(Engine.RunUntil(() => ghost.AiCtrl == null, 5));
            Engine.Run(0.1f);
            Assert.Equal(1f, skin.GetFloat("_Alpha"), 3);
            Assert.True(ghost.view == null);
            // Once unloaded, the node has no AI left, so Ghost reads null, and the player was
            // never killed.
            Assert.Null(Ghost);
            Assert.False(Role.isDead);
        }
    }
}
