/*
 * Declares BTEvent, whose only member is BeHurt with value 0.
 */
namespace FrameWork
{
    using UnityEngine;

    public enum BTEvent
	{
        BeHurt = 0,
	}
}
