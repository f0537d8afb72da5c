using System.Collections.Generic;
using DG.Tweening;
using FrameWork;

namespace PropsGameObj
{
    /// <summary>
    /// Prop that plays its DOTween animations forward when opened and backward when closed.
    /// </summary>
    public class DoAnimaitonProp : PropsView
    {
        public List<DOTweenAnimation> m_anim;
        public bool isOpen;
    }
}
