using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
using UnityEngine;

/// <summary>
/// Action of an AI's tree: the AI whose view carries the tree, its controllers, and when the
/// action started.
/// </summary>
public class MAction : Action
{
    protected AIBase ActionOwner { get; private set; }
    protected float ActionStartTime { get; private set; }

    protected AiController AiCtrl
    {
        get { return ActionOwner.AiCtrl; }
    }

    public override void OnAwake()
    {
        ActionOwner = gameObject.GetComponent<AITransform>().parent;
    }

    public override void OnStart()
    {
        ActionStartTime = Time.time;
    }
}
