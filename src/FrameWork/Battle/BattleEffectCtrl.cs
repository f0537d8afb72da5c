/*
 * Tracks the effects played during a battle so they can be sent back to EffectController's pool.
 * Both Play overloads take an effect from EffectController, place it and record it once in
 * battleEffect. OnRestart recovers every recorded effect, while OnTaskResult and OnExit empty the
 * pool.
 */
using FrameWork.Art;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.Battle
{
    public class BattleEffectCtrl : IBattleCtrl
    {
        /// <summary>
        /// OnRestart leaves this list filled and only OnTaskResult clears it; the Contains checks
        /// in Play keep each effect in it once, even when a pooled effect comes back.
        /// </summary>
        private List<EffectBase> battleEffect = new List<EffectBase>();

        public override void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            for(int i = 0; i < battleEffect.Count; i++)
            {
                EffectController.Instance.Recover(battleEffect[i]);
            }
        }

        public override void OnTaskResult(bool result, GameNodeEvent node, GameTaskInfo taskInfo)
        {
            battleEffect.Clear();
            EffectController.Instance.ClearEffectPool();
        }

        public override void OnExit(OutGameStation station)
        {
            EffectController.Instance.ClearEffectPool();
        }

        public EffectPlay Play(EffectName name, Vector3 pos, Vector3 dir)
        {
            // Parents the effect under the battle's EffectPool transform, then sets its world
            // position from pos and its Euler angles from dir.
            EffectPlay play = EffectController.Instance.Play(name, BattleController.Instance.effectTransform);
            EffectBase effect = play.effect;
            effect.transform.position = pos;
            effect.transform.eulerAngles = dir;
            if (!battleEffect.Contains(effect))
            {
                battleEffect.Add(effect);
            }
            return play;
        }

        public EffectPlay Play(EffectName name,Transform parent)
        {
            EffectPlay play = EffectController.Instance.Play(name, parent);
            EffectBase effect = play.effect;
            effect.transform.SetPosZero();
            // This overload keeps the given parent and resets the effect's position with
            // SetPosZero instead of placing it.
            if (!battleEffect.Contains(effect))
            {
                battleEffect.Add(effect);
            }
            return play;
        }

        void PreLoadEffect(EffectName name)
        {
            EffectController.Instance.PreLoad(name, BattleController.Instance.effectTransform);
        }
    }
}
