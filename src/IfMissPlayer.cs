/*
 * Condition that succeeds once a barrier lies between this AI's head point and the player. It
 * records the player's current position as the fighting controller's MissTargetPosition and fails
 * while the line stays clear. OnStart stamps the time used by the delay gate.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using UnityEngine;
[TaskCategory("MConditional")]
[TaskDescription("事件：如果丢失目标")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/Dragon.jpg")]
public class IfMissPlayer : AIHorizonBase
{
    private float delay = 0;

    private float sTime;

    public override void OnStart()
    {
        sTime = Time.time;
    }

    public override TaskStatus OnUpdate()
    {
        if (Time.time - sTime < delay)
            return TaskStatus.Failure;
        Vector3 position = Player.player.role.transform.position;
        Vector3 agentPosition = transform.position;
        var distance = Vector3.Distance(position, agentPosition);
        Vector3 dirToTarget = (position - agentPosition).normalized;
        dirToTarget.y = 0;
        Vector3 forward = transform.forward;
        float angle = Vector3.Angle(dirToTarget, forward);
        // HeadPoint is cached in AIHorizonBase.OnAwake, so that must have run before this update.
        if (ConditionalOwner.HasBarrier(HeadPoint, Player.player.role.transform))
        {
            AiCtrl.FightingCtrl.MissTargetPosition = Player.player.role.transform.position;
            GameDebug.Log("丢失目标：记录玩家位置：" + AiCtrl.FightingCtrl.MissTargetPosition);
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
