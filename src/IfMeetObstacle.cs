using System.Threading.Tasks;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;
using FrameWork;


public class IfMeetObstacle : MConditional
{
    public override TaskStatus OnUpdate()
    {
        return base.OnUpdate();
    }
}
