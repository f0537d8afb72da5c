/*
 * A consumable that heals one HP when used below 3 HP, plays the take sound 0.2s later and records
 * the consumption through the analytics call; canUse applies the same hp < 3 test.
 */
using System.Collections;
using FrameWork;
using FrameWork.Battle;
using UnityEngine;
using UnityEngine.UI;

namespace PropsGameObj
{
    public class MedicineProp : ViewTakeProp
    {
        public override void Interactive(ViewTakeProp prop)
        {
        }

        public override void Use()
        {
            if (Player.player.role.hp < 3)
            {
                Player.player.role.ChangeHp(1);
                // The coroutine runs on the GamePlay singleton, so the delayed sound still plays
                // if this prop's object is disabled or destroyed after use.
                MonoSingleton<GamePlay>.Instance.StartCoroutine(UseAudio());
                UmengBase.GetInstance().PropConsume((m_name.ToString()) + ":drug", 1,0);//道具消耗打点
            }

            // inActivity is cleared whether or not any healing happened.
            inActivity = false;
        }
         IEnumerator UseAudio()
         {
             yield return new WaitForSeconds(0.2f);
             Singleton<AudioController>.Instance.PlayOneShot(AudioName.TakeProp);
         }

        public override bool canUse()
        {
            bool canUse = false;
            if(Player.player.role.hp < 3)
            {
                canUse = true;
            }

            return canUse;
        }

    }
}
