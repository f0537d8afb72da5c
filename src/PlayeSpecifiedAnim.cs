/*
 * Action that plays the chosen specified animation and stays Running until the returned time plus
 * Delay has passed since ActionStartTime. For LookedUpWalk it also starts a one-shot sound, which
 * it stops on success. It also dispatches the total time to the show-girl UI event.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FrameWork;

[TaskCategory("MAction")]
[TaskDescription("AI播放指定动画")]
[TaskIcon("Assets/Behavior Designer/Editor/Icons/custom.png")]
public class PlayeSpecifiedAnim : MAction
{
    public AISpecifiedAnimName SpecifiedAnim;

    public float Delay = 3;

    private float animTime;
    private AudioSource audioSource;
    public override void OnStart()
    {
        base.OnStart();
        GameDebug.Log($"AI:{ActionOwner.view.name} PlayeSpecifiedAnim!!!");
        UnityEngine.Debug.Log("播放动画：" + SpecifiedAnim.ToString());
        // If OnSpecified returns 2, the default Delay of 3 keeps the task running for 5 seconds.
        animTime = AiCtrl.AnimCtrl.OnSpecified(SpecifiedAnim.ToString()) + Delay;
        if (SpecifiedAnim.ToString() == "LookedUpWalk")
        {
            audioSource = Singleton<AudioController>.Instance.PlayOneShot(AudioName.LittleGirlLookUp, transform);
            EventCenter.Dispatch<float>(ConstKey.Event_UIShowGirl, animTime);
        }
        UnityEngine.Debug.Log("画画结束动画的总时间：" + animTime);
    }

    public override TaskStatus OnUpdate()
    {
        if (UnityEngine.Time.time - ActionStartTime >= animTime)
        {
            if (audioSource != null)
            {
                audioSource.audioSource.Stop();
            }
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}
