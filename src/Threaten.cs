using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

[TaskCategory("MAction")]
[TaskDescription("恐吓")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class Threaten : MAction
{
    public AIThreatenAnimName threatenAnimName;

    private float threatenTime;
    private bool skipped;
    /// <summary>
    /// Only threatens when the cooldown allows it. Otherwise skipped makes the task succeed on the
    /// next update without animating.
    /// </summary>
    public override void OnStart()
    {
        if (AiCtrl.FightingCtrl.canThreaten)
        {
            GameDebug.Log($"AI:{ActionOwner.view.name} Threaten!!!");
            skipped = false;
            base.OnStart();
            AiCtrl.MoveCtrl.PauseMove();
            transform.LookAt(Player.player.role.transform);
            threatenTime = AiCtrl.AnimCtrl.OnThreaten(threatenAnimName.ToString());
            ActionOwner.PlayAudio(AIAudioClip.Threaten);
            // The cooldown starts only after a threat has actually played.
            AiCtrl.FightingCtrl.ThreatenCD();
        }
        else
        {
            threatenTime = 0;
            skipped = true;
        }
    }

    public override TaskStatus OnUpdate()
    {
        // threatenTime is zero when no threat played, so this branch is not taken and the skipped
        // branch ends the task.
        if (threatenTime != 0 && Time.time - ActionStartTime >= threatenTime)
        {
            AiCtrl.MoveCtrl.ResumeMove();
            return TaskStatus.Success;
        }
        else if (skipped)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
