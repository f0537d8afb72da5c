/*
 * A fish AI whose constructor only forwards its info and parent to Init.
 */
using FrameWork;

/// <summary>
/// 金鱼
/// </summary>
public class Fish : AIBase
{
    public Fish(AIInfo aiInfo, UnityEngine.Transform parent)
    {
        Init(aiInfo, parent);
    }
}
