/*
 * Ghost AI that kills the player at close range. Every game update it checks for the player within
 * 2 units with no barrier from its head point. When the player drops the Hide buff it uses a 3
 * unit radius instead. Either trigger stops movement and behavior, turns the view toward a point
 * 0.9 below the player over 0.2 seconds, and calls KillTarget. A coroutine plays the walk clip
 * each second while a moving animation runs. Once AiInfo.ai stops referring to this instance, the
 * coroutine ends and the next game update drops both hooks.
 */
using AI.Perception;
using FrameWork;
using FrameWork.HotUpdate;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class LadyGhost : AIBase
{
    public LadyGhost(AIInfo aiInfo, Transform parent)
    {
        Init(aiInfo, parent);
        // These hooks are made in the constructor and dropped once the ghost is unloaded.
        MonoSingleton<GamePlay>.Instance.OnGameUpdate += CheckPlayer;
        MonoSingleton<GamePlay>.Instance.StartCoroutine(PlayWalkAudio());
        EventCenter.GetEvent<GameEvent<Buff>>("OnPlayerRemoveBuff").Register(OnPlayerRemoveBuff);
    }

    public bool isActive
    {
        get;
        set;
    }

    void OnPlayerRemoveBuff(Buff buff)
    {
        // These are the same guards as CheckPlayer: nothing happens without an active view and
        // head point, or when dead.
        if (view == null || view.IsActive() == false || view.HeadPoint == null || isDead)
            return;
        if (buff.buffID == BuffID.Hide)
        {
            // The radius here is 3, against 2 in CheckPlayer. A visible player 2.5 units away dies
            // on leaving hiding but not while just standing there.
            if (Vector3.Distance(view.transform.position, Player.player.role.transform.position) <= 3 && !HasBarrier(view.HeadPoint, Player.player.role.transform))
            {
                GameDebug.Log("玩家出来后距离女鬼太近！玩家被杀！");
                AiCtrl.MoveCtrl.StopMove();
                AiCtrl.BehavCtrl.StopBehavior();
                view.transform.DOLookAt(Player.player.role.transform.position - new Vector3(0, 0.9f, 0), 0.2f);
                AiCtrl.FightingCtrl.KillTarget();
            }
        }
    }

    private IEnumerator PlayWalkAudio()
    {
        while (true)
        {
            yield return CoroutineUtil.WaitTime(1);
            // The one-second wait comes before this check, so the coroutine can outlive its ghost
            // by up to a second.
            if (AiInfo.ai != this)
                yield break;
            // A missing controller or view skips this tick, but the loop keeps going.
            if (AiCtrl == null || AiCtrl.MoveCtrl == null || aiView == null)
                continue;
            if (AiCtrl.AnimCtrl.currentAnim == AIAnimState.Chase || AiCtrl.AnimCtrl.currentAnim == AIAnimState.Walk || AiCtrl.AnimCtrl.currentAnim == AIAnimState.Exploration)
            {
                GameDebug.Log("女鬼正在移动 播放声音");
                PlayAudio(AIAudioClip.Walk);
            }
        }
    }

    public void CheckPlayer()
    {
        // Unloaded: its AIInfo no longer holds it, so the ghost lets go of its hooks.
        if (AiInfo.ai != this)
        {
            MonoSingleton<GamePlay>.Instance.OnGameUpdate -= CheckPlayer;
            EventCenter.GetEvent<GameEvent<Buff>>("OnPlayerRemoveBuff").Unregister(OnPlayerRemoveBuff);
            return;
        }
        if (view == null || view.IsActive() == false || view.HeadPoint == null || isDead)
            return;
        if (!HasBarrier(view.HeadPoint, Player.player.role.transform) 
            && Vector3.Distance(view.transform.position, Player.player.role.transform.position) <= 2)
        {
            GameDebug.Log("距离女鬼太近！玩家被杀！");
            AiCtrl.MoveCtrl.StopMove();
            AiCtrl.BehavCtrl.StopBehavior();
            view.transform.DOLookAt(Player.player.role.transform.position - new Vector3(0, 0.9f, 0), 0.2f);
            AiCtrl.FightingCtrl.KillTarget();
        }
    }

    /// <summary>
    /// The finalizer can only run after the update delegate, event handler and coroutine have let
    /// go of this instance.
    /// </summary>
    ~LadyGhost()
    {
        GameDebug.Log("~LadyGhost() Run");
    }

    public override void Clear()
    {
        GameDebug.Log("LadyGhost ---> Clear() Run");
        base.Clear();
    }
}
