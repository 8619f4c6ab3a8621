/*
 * Animates a list of sprites in turn. Each sprite grows from mSrcScale to mEndScale over one step
 * while the previous one shrinks back, then the animation moves to the next sprite and wraps at
 * the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForwardDirUI : MonoBehaviour
{
    public List<UISprite> mForwardSprites;
    public float mPreDurationTime = 0.05f;
    private int mPreMoveIndex;
    private int mMoveIndex;
    private float mRunTime;

    public Vector3 mSrcScale = Vector3.zero;
    public Vector3 mEndScale = Vector3.zero;

    private float mTempPreDurationTime;

    void OnEnable()
    {
        mPreMoveIndex = -1;
        mMoveIndex = 0;
        mRunTime = 0;

        int count = mForwardSprites.Count;
        for (int i = 0; i < count; i++)
        {
            mForwardSprites[i].MakePixelPerfect();
        }

        // The step length is set when the object is enabled and scaled by Time.timeScale. Because
        // deltaTime is also scaled, a 0.05 step lasts 0.05 real seconds at any game speed.
        mTempPreDurationTime = mPreDurationTime * Time.timeScale;
    }

    void Update()
    {
        mRunTime +=  Time.deltaTime;
        if (mPreMoveIndex >= 0 && mPreMoveIndex < mForwardSprites.Count)
        {
            Transform preMoveTrans = mForwardSprites[mPreMoveIndex].transform;
            // Lerp clamps its factor, so the previous sprite ends the step at exactly mSrcScale.
            preMoveTrans.localScale = Vector3.Lerp(mSrcScale, mEndScale,1f - mRunTime / mTempPreDurationTime);
        }

        // On the frame a step ends, the timer restarts and the indices advance. The new sprite is
        // not scaled until the next frame.
        if (mRunTime >= mTempPreDurationTime)
        {
            mRunTime = 0;
            mPreMoveIndex = mMoveIndex;
            mMoveIndex++;
            if (mMoveIndex >= mForwardSprites.Count)
            {
                mMoveIndex = 0;
            }
        }
        else
        {
            Transform curMoveTrans = mForwardSprites[mMoveIndex].transform;
            curMoveTrans.localScale = Vector3.Lerp(mSrcScale, mEndScale, mRunTime / mTempPreDurationTime);
        }
    }


}
