/*
 * Action that never finishes by itself. It plays idle "0", and each time waitTime (10 by default)
 * passes it flips between "0" and "1" and restarts the timer. idleName survives a restart, so the
 * task resumes with the last name played.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;
[TaskCategory("MAction")]
[TaskDescription("AI循环切换Idle动画")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class SwitchIdleAnim : MAction
{
    public float waitTime = 10;

    private string idleName = "0";
    private float startTime;

    public override void OnStart()
    {
        GameDebug.Log($"AI:{ActionOwner.view.name} SwitchIdleAnim!!!");
        StartLoop();
    }

    private void StartLoop()
    {
        AiCtrl.AnimCtrl.OnIdle(idleName);
        startTime = Time.time;
    }

    public override TaskStatus OnUpdate()
    {
        if (Time.time - startTime >= waitTime)
        {
            idleName = idleName == "0" ? "1" : "0";
            StartLoop();
        }
        return TaskStatus.Running;
    }

}
