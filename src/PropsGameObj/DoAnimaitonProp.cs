using System.Collections.Generic;
using DG.Tweening;
using FrameWork;

namespace PropsGameObj
{
    /// <summary>
    /// Base of props that open (isOpen) by playing their DOTween animations m_anim.
    /// </summary>
    public class DoAnimaitonProp : PropsView
    {
        public List<DOTweenAnimation> m_anim;
        public bool isOpen;
    }
}
