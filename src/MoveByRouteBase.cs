using System.Collections.Generic;
using FrameWork;

/// <summary>
/// Walks the AI along its patrol points from the first; StartMove heads for pathInfo[moveIndex].
/// </summary>
public class MoveByRouteBase : MAction
{
    protected int moveIndex;
    protected List<GameTaskAiPointInfo> pathInfo;

    public override void OnStart()
    {
        base.OnStart();
        pathInfo = ActionOwner.AiInfo.info.patrolPoints;
        moveIndex = 0;
        StartMove();
    }

    protected void StartMove()
    {
        AiCtrl.AnimCtrl.OnWalk(AIWalkAnimName.M_wife_walk01.ToString());
        AiCtrl.MoveCtrl.MoveTo(pathInfo[moveIndex].pos.ToPosition());
    }
}
