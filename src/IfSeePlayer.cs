/*
 * Sight condition that makes the player the fighting controller's Target and succeeds in either of
 * two cases. The player may be inside the circular viewRange, or inside the view cone within
 * viewDistance with no barrier from the head point. Otherwise it fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using UnityEngine;

[TaskCategory("MConditional")]
[TaskDescription("事件：如果在指定的视野范围内看见玩家")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/Dragon.jpg")]
public class IfSeePlayer : AIHorizonBase
{
    public override TaskStatus OnUpdate()
    {
        if (transform != null)
        {
            Vector3 position = Player.player.role.transform.position;
            Vector3 agentPosition = transform.position;
            var distance = Vector3.Distance(position, agentPosition);
            Vector3 dirToTarget = (position - agentPosition).normalized;
            dirToTarget.y = 0;
            Vector3 forward = transform.forward;
            float angle = Vector3.Angle(dirToTarget, forward);
            bool isBarrier = ConditionalOwner.HasBarrier(HeadPoint, Player.player.role.transform);
            // The angle is tested against half the field of view. With 120 degrees and distance
            // 20, a player 10 units away at 50 degrees off forward is seen, but at 70 degrees is
            // not. viewRange bypasses both the angle and barrier checks.
            if (distance < viewRange.Value || (distance < viewDistance.Value && angle < (fieldOfViewAngle.Value * .5f) && !isBarrier))
            {
                AiCtrl.FightingCtrl.Target = Player.player.role;

                return TaskStatus.Success;
            }

        }
        return TaskStatus.Failure;

    }
}
