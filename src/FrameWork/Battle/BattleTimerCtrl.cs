/*
 * Controls game speed and the battle clock. FreezeEnvironment and UnFreezeEnvironment change
 * Time.timeScale by priority order: a freeze is accepted only when its order is at least the
 * active one, and an unfreeze only when its order reaches it, with -1 forcing it. OnPause stores
 * the current scale and stops both the scale tween and the clock, and OnContinue restores them.
 * OnRestart and OnExit put the speed back to 1.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace FrameWork.Battle
{
    public class BattleTimerCtrl : IBattleCtrl
    {
        private TweenerCore<float,float,FloatOptions> m_timeScaleAnimator;
        public bool isPause { get; private set; }
        /// <summary>
        /// The scale to restore in OnContinue; OnPause saves it, and it is reset to 1 after each
        /// restore.
        /// </summary>
        private float m_OnPauseTimeScale = 1.0f;
        private bool m_OnPausePlayerIsTimeScale;
        /// <summary>
        /// Priority of the freeze currently in effect; 0 when none is active.
        /// </summary>
        public int timeScaleOrder { get; private set; }
        public Timer timeClock { get; set; }

        public override void OnRestart(GameLevelInfo levelData, RunTimeSequence preAction, RunTimeSequence finishAction)
        {
            isPause = false;
            // The clock is created once and reused; Restart followed by Pause leaves it reset and
            // stopped until OnNextEvent starts it.
            if (timeClock == null)
            {
                timeClock = new Timer(0f);
            }
            timeClock.Restart();
            timeClock.Pause();
            if(m_timeScaleAnimator != null)
            {
                m_timeScaleAnimator.Kill();
            }
            m_OnPauseTimeScale = 1f;
            // -1 forces the unfreeze past any active order, and isPause was just cleared, so the
            // call is not skipped.
            UnFreezeEnvironment(-1);
        }

        public override void OnNextEvent(GameNodeEvent lastEvent,GameNodeEvent events, RunTimeSequence preAction, RunTimeSequence finishAction, SkipType skipType)
        {
            if (events.isMissionStart)
            {
                // A node that starts the mission resets the clock's default time to its timeMax.
                timeClock.SetDefaultTime(events.timeMax);
                if (BattleController.Instance.gameStation == GameStation.Battle)
                {
                    timeClock.Start();
                }
            }
            timeClock.Start();
        }

        public override void OnContinue()
        {
            if(m_timeScaleAnimator != null)
            {
                // A tween stopped part-way by OnPause is resumed; a finished one is left alone.
                if (!m_timeScaleAnimator.IsComplete())
                {
                    Time.timeScale = m_OnPauseTimeScale;
                    m_timeScaleAnimator.Play();
                }
                else
                {
                    Time.timeScale = m_OnPauseTimeScale;
                }
            }
            else
            {
                Time.timeScale = m_OnPauseTimeScale;
            }
            m_OnPauseTimeScale = 1f;
           isPause = false;
        }

        public override void OnPause()
        {
            m_OnPauseTimeScale = Time.timeScale;
            if (m_timeScaleAnimator != null)
            {
                if (m_timeScaleAnimator.IsPlaying())
                {
                    m_timeScaleAnimator.Pause();
                }
            }
            Time.timeScale = 0;
            isPause = true;
            timeClock.Pause();
        }


        public override void OnExit(OutGameStation station)
        {
            if (m_timeScaleAnimator != null)
            {
                m_timeScaleAnimator.Kill();
            }
            Time.timeScale = 1f;
            timeClock.Dispose();
        }

        /// <summary>
        /// 游戏环境冻结,用于播放因果胶囊的暂时冻结
        /// </summary>
        /// <param name="target">冻结目标时间倍速</param>
        /// <param name="durationTime">冻结时间</param>
        public TweenerCore<float, float, FloatOptions> FreezeEnvironment(float target = 0f, int order = 0, bool includePlayer = false, AnimationCurve curve = null, float durationTime = 0f)
        {
            // Negative orders become 0 because Mathf.Clamp raises them to the minimum. With order
            // 2 active, a call with order 1 returns null and changes nothing, while order 2 or 3
            // replaces the active freeze.
            order = Mathf.Clamp(order, 0, order);
            if (timeScaleOrder <= order)
            {
                m_timeScaleAnimator.Kill();
                timeScaleOrder = order;
            }
            else
            {
                return null;
            }
            if (curve != null && durationTime != 0f)
            {
                // With a curve and a non-zero duration, the scale is tweened on unscaled time
                // through SetUpdate(true), so it keeps moving as timeScale falls. fixedDeltaTime
                // follows at 0.02 per unit of scale, so 0.5 gives 0.01.
                m_timeScaleAnimator = DOTween.To(() => Time.timeScale,
                (float value) => { Time.fixedDeltaTime = value * 0.02f; Time.timeScale = value; },
                    target, durationTime).SetUpdate(true).SetEase(curve).OnComplete(() =>
                    {
                        // When a curved freeze ends, it unfreezes at its own order.
                        UnFreezeEnvironment(order);
                    }).SetAutoKill(true);
            }
            else
            {
                // Otherwise the scale is set at once and no new tween is made.
                Time.timeScale = target;
                Time.fixedDeltaTime = Time.timeScale * 0.02f;
            }
            return m_timeScaleAnimator;
        }

        /// <summary>
        /// 游戏环境取消冻结
        /// </summary>
        public void UnFreezeEnvironment(int order = 0)
        {
            // Does nothing while paused, so that OnContinue restores the saved scale instead.
            if (isPause == true)
                return;
            // With order 2 active, UnFreezeEnvironment(1) is ignored, while 2, 3 or -1 reset the
            // speed to 1 and the order to 0.
            if(timeScaleOrder > order && order != -1)
            {
                return;
            }
            if (m_timeScaleAnimator != null)
            {
                m_timeScaleAnimator.Kill();
            }
            Time.timeScale = 1f;
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            timeScaleOrder = 0;
        }
    }
}
