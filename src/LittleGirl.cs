/*
 * A girl AI whose constructor only forwards its info and parent to Init.
 */
using AI.Perception;
using FrameWork;
using UnityEngine;
public class LittleGirl : AIBase
{
    public LittleGirl(AIInfo aiInfo, Transform parent)
    {
        Init(aiInfo, parent);
    }

}
