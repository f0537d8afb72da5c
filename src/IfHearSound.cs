/*
 * Hearing condition that scans the global sound pool in index order each tick. The first sound
 * that reaches this AI sets the fighting controller's ExceptionPosition to the sound's origin,
 * clears that sound's enable flag, and makes the task succeed. It fails when no sound matches or
 * the pool is empty.
 */
using System.Threading.Tasks;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using UnityEngine;
using FrameWork;
using AI.Perception;

[TaskCategory("MConditional")]
[TaskDescription("事件：如果听到声音")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/Dragon.jpg")]
public class IfHearSound : AIHorizonBase
{
    public override TaskStatus OnUpdate()
    {
        for (int i = 0; i < Singleton<AIPerception>.Instance.soundPool.Count; i++)
        {
            var dis = Vector3.Distance(Singleton<AIPerception>.Instance.soundPool[i].From, transform.position);
            // This name check only logs; it does not change the result.
            if (Singleton<AIPerception>.Instance.soundPool[i].name == "Jingling_001")
            {
                UnityEngine.Debug.Log("AI 听到了声音：Jingling_001 SoundRadius= "+ Singleton<AIPerception>.Instance.soundPool[i].SoundRadius);
            }
            // A SoundRadius of -1 counts as heard at any distance. Otherwise the distance must be
            // within the radius, e.g. radius 5 hears a sound 5 units away but not one 5.1 away.
            if (Singleton<AIPerception>.Instance.soundPool[i].SoundRadius == -1 || dis <= Singleton<AIPerception>.Instance.soundPool[i].SoundRadius)
            {
                Singleton<AIPerception>.Instance.soundPool[i].enable = false;
                ConditionalOwner.AiCtrl.FightingCtrl.ExceptionPosition = Singleton<AIPerception>.Instance.soundPool[i].From;
                UnityEngine.Debug.Log("AI 听到了声音：");
                return TaskStatus.Success;
            }
        }
        return TaskStatus.Failure;
    }
}
