/*
 * Condition that succeeds while the player's role carries the Hide buff and fails otherwise. It
 * checks afresh on every update and keeps no state.
 */
using System.Threading.Tasks;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;

using FrameWork;

[TaskCategory("MConditional")]
[TaskDescription("事件：如果玩家已经隐藏")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/Dragon.jpg")]
public class IfPlayerIsHide : MConditional
{
    public override TaskStatus OnUpdate()
    {
        if (Player.player.role.ContainBuff(BuffID.Hide) == false)
            return TaskStatus.Failure;
        return TaskStatus.Success;
    }

}
