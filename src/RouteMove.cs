/*
 * Route action that sets the move speed and then walks the route from MoveByRouteBase one leg at a
 * time. When a leg ends it pauses and waits a stay time: a look animation's time for LadyGhost, or
 * a default idle's for LittleGirl. It then advances moveIndex and resumes. Arriving at the last
 * point plays an idle, stops, and succeeds.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using UnityEngine;

[TaskCategory("MAction")]
[TaskDescription("AI进入路径移动状态")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class RouteMove : MoveByRouteBase
{
    public float Speed = 1.0f;
    private float stayTime;
    private float sTime;
    private bool gotTime;
    public override void OnStart()
    {
        base.OnStart();
        AiCtrl.MoveCtrl.SetSpeed(Speed);
        if (ActionOwner.view.name.Contains("MGirl"))
        {
            Singleton<AudioController>.Instance.PlayOneShot(AudioName.LittleGirlMove, transform);
        }
        GameDebug.Log($"AI:{ActionOwner.view.name} RouteMove!!!");
    }

    public override TaskStatus OnUpdate()
    {
        base.OnUpdate();
        if (AiCtrl.MoveCtrl.IsMoveEnd())
        {
            // At the last route point the task ends at once, skipping the pause used at
            // intermediate points.
            if (moveIndex == pathInfo.Count - 1)
            {
                AiCtrl.AnimCtrl.OnIdle(AIIdleAnimName.M_wife_idle03.ToString(), false, 0.1f);
                AiCtrl.MoveCtrl.StopMove();
                return TaskStatus.Success;
            }
            // gotTime makes the pause and the wait's start time happen once per stop instead of on
            // every tick of the wait.
            if (!gotTime)
            {
                sTime = UnityEngine.Time.time;
                gotTime = true;
                AiCtrl.MoveCtrl.PauseMove();
                // For owners of any other type, stayTime keeps its initial 0, so the wait ends on
                // the same tick.
                if (ActionOwner is LadyGhost)
                {
                    this.stayTime = AiCtrl.AnimCtrl.OnCheck(AICheckAnimName.M_wife_look.ToString());
                }
                else if (ActionOwner is LittleGirl)
                {
                    this.stayTime = AiCtrl.AnimCtrl.OnIdle("Default");
                }
            }
            if (UnityEngine.Time.time - sTime >= stayTime)
            {
                if (moveIndex != pathInfo.Count - 1)
                {
                    moveIndex++;
                    StartMove();
                    AiCtrl.MoveCtrl.ResumeMove();
                    // Clearing gotTime lets the next arrival start a fresh wait.
                    gotTime = false;
                }
                else
                {
                    AiCtrl.AnimCtrl.OnIdle("M_wife_idle03");
                    AiCtrl.MoveCtrl.StopMove();
                    return TaskStatus.Success;
                }
            }
        }
        return TaskStatus.Running;
    }
}
