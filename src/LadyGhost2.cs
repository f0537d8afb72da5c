/*
 * A ghost AI whose constructor only forwards its info and parent to Init.
 */
using FrameWork;

/// <summary>
/// 女鬼2
/// </summary>
public class LadyGhost2 : AIBase
{
    public LadyGhost2(AIInfo aiInfo, UnityEngine.Transform parent)
    {
        Init(aiInfo, parent);
    }
}
