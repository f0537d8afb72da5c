/*
 * Condition that mirrors the fighting controller's IsSeePlayerHiding flag, succeeding while it is
 * true. The perception values it inherits are not read here.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using UnityEngine;

[TaskCategory("MConditional")]
[TaskDescription("事件：如果看见目标正在躲藏")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/Dragon.jpg")]
public class IfSeePlayerIsHiding : AIHorizonBase
{
    public override TaskStatus OnUpdate()
    {
        if (AiCtrl.FightingCtrl.IsSeePlayerHiding == true)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
