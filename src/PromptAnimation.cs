/*
 * Forwards each click of the assigned button to the battle animator controller, telling it to
 * continue.
 */
using FrameWork.Battle;
using UnityEngine;
using FrameWork.UI;
using UnityEngine.UI;

public class PromptAnimation : MonoBehaviour
{
    public UIBtnBase btn;
    private void Start()
    {
        btn.AddListener(NextEvent);
    }

    public void NextEvent()
    {
        FrameWork.Singleton<BattleController>.Instance.GetCtrl<BattleAnimatorCtrl>().Continue();
    }
}
