/*
 * Action that, on start, stores the behavior controller's current state as LastAiState and then
 * switches to the chosen tree. Storing first keeps the state being left.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

[TaskCategory("MAction")]
[TaskDescription("切换AI行为树")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class SwitchBT : MAction
{
    [BehaviorDesigner.Runtime.Tasks.Tooltip("要切换的状态名称")]
    public BehaviorName behaviorName;

    public override void OnStart()
    {
        GameDebug.Log($"AI:{ActionOwner.view.name} Switch BT to {behaviorName.ToString()}");
        AiCtrl.BehavCtrl.LastAiState = AiCtrl.BehavCtrl.CurrentState;
        AiCtrl.BehavCtrl.SwitchBT(behaviorName);
    }
}
