/*
 * Condition that mirrors the fighting controller's IsSeePlayerOut flag, succeeding while it is
 * true. The perception values it inherits are not read here.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using UnityEngine;
[TaskCategory("MConditional")]
[TaskDescription("事件：如果看见玩家从躲藏处出来")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/Dragon.jpg")]
public class IfSeePlayerOut : AIHorizonBase
{
    public override TaskStatus OnUpdate()
    {
        if (AiCtrl.FightingCtrl.IsSeePlayerOut == true)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
