/*
 * Lets animation events call into game code: each public method invokes its matching delegate if
 * one is assigned, so listeners subscribe by setting the two delegate fields.
 */
using UnityEngine;

public class AnimationEventControl : MonoBehaviour
{
    public delegate void TimeEventAnimation();
    public TimeEventAnimation mAnimEventDelegate;
    public TimeEventAnimation mAnimLookEventDelegate;

    public void AnmationDelegate()
    {
        if (mAnimEventDelegate != null)
        {
            mAnimEventDelegate();
        }
    }

    public void AnimationLookDelegte()
    {
        if (mAnimLookEventDelegate != null)
        {
            mAnimLookEventDelegate();
        }
    }
}
