/*
 * Pairs a DOTween tweener with a tween type and a RunTimeSequence, and holds start and complete
 * callbacks until a tweener arrives. OnStart and OnComplete return this for chaining and must run
 * before AddTweener, which copies the stored callbacks onto the tweener.
 */
using UnityEngine;
using DG.Tweening;
 
namespace FrameWork.UI
{
    public class UIPlay 
    {
        private Tweener m_tweener;
        private TweenerType m_tweenType;
        private RunTimeSequence m_sequence;
        private TweenCallback m_startAction;
        private TweenCallback m_completeAction;

        public Tweener tweener { get { return m_tweener; } }
        public TweenerType tweenType { get { return m_tweenType; } }
        public RunTimeSequence sequence { get { return m_sequence; } }

        public UIPlay(TweenerType type, RunTimeSequence sequence)
        {
            m_tweenType = type;
            m_sequence = sequence;
        }

        public UIPlay OnStart(TweenCallback callBack)
        {
            m_startAction = callBack;
            return this;
        }

        public UIPlay OnComplete(TweenCallback callBack)
        {
            m_completeAction = callBack;
            return this;
        }

        /// <summary>
        /// A null tween is stored as is and gets no callbacks; callbacks set after this call never
        /// reach the tweener.
        /// </summary>
        public void AddTweener(Tweener tween)
        {
            m_tweener = tween;
            if(m_tweener != null)
            {
                m_tweener.OnStart(m_startAction);
                m_tweener.OnComplete(m_completeAction);
            }
        }

        /// <summary>
        /// Only clears the references held here; it does not kill or stop the tweener.
        /// </summary>
        public void Dispose()
        {
            m_tweener = null;
            m_completeAction = null;
            m_startAction = null;
            m_sequence = null;
        }
    }
}
