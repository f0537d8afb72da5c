/*
 * Condition that succeeds while the player's role has a non-null room, logging each success. It
 * fails otherwise and reads no state of its own AI.
 */
using System.Threading.Tasks;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;
using FrameWork;


[TaskCategory("MConditional")]
[TaskDescription("条件：如果玩家在房间里")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/Dragon.jpg")]
public class IfPlayerInRoom : MConditional
{
    public override TaskStatus OnUpdate()
    {
        if (Player.player.role.room != null)
        {
            GameDebug.Log("玩家在房间里");
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
