using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

/// <summary>
/// Condition of an AI's tree: the AI whose view carries the tree, and its controllers.
/// </summary>
public class MConditional : Conditional
{
    protected AIBase ConditionalOwner { get; private set; }

    protected AiController AiCtrl
    {
        get { return ConditionalOwner.AiCtrl; }
    }

    public override void OnAwake()
    {
        ConditionalOwner = gameObject.GetComponent<AITransform>().parent;
    }
}
