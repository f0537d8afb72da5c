/*
 * Node kinds with implicit values: Normal 0, Animator 1, End 2.
 */
namespace FrameWork
{
    using UnityEngine;
    using FrameWork.Data;
    using FrameWork.Art;

    public enum NodeType
    {
        //普通节点
        Normal,
        //动画节点
        Animator,
        //结束节点
        End
    }
}
