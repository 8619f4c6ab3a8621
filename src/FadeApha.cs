/*
 * Makes the listed UISprites pulse. On enable, all of them are hidden. After mDelyTime they fade
 * in to their original alpha over mFadeTime, and then they keep alternating between fading out and
 * fading in, with the delay before each phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class FadeApha : MonoBehaviour {

    public List<UISprite> mSprites = null;
    private List<float> mSrcAphas = new List<float>();

    public float mFadeTime = 2f;
    public float mDelyTime = 0f;

    private float mRunningDelyTime = 0;
    private float mRuningFadeTime = 0;
    private float mFadeDir = 1f;
    private bool mIsInit = false;

    private void Init()
    {
        // The original alphas are captured before OnEnable zeroes them. Later enables reuse these
        // first values, so they are not read back as 0.
        if(mIsInit == false)
        {
            for (int p_i = 0; p_i < mSprites.Count; p_i++)
            {
                mSrcAphas.Add(mSprites[p_i].color.a);
            }
            mIsInit = true;
        }
    }

    void OnEnable()
    {
        Init();

        Color color = Color.blue;
        for (int p_i = 0; p_i < mSprites.Count; p_i++)
        {
            color = mSprites[p_i].color;
            color.a = 0;
            mSprites[p_i].color = color;
        }
        mRunningDelyTime = 0;
        mRuningFadeTime = 0;
        // A negative direction selects the fade-in formula in Update.
        mFadeDir = -1f;
    }

    void Update()
    {
        mRunningDelyTime += Time.deltaTime;
        if (mRunningDelyTime >= mDelyTime)
        {
            mRuningFadeTime += Time.deltaTime;
            if (mRuningFadeTime <= mFadeTime)
            {
                Color color = Color.blue;
                for (int p_i = 0; p_i < mSprites.Count; p_i++)
                {
                    color = mSprites[p_i].color;
                    // Example: with mFadeTime 2 and a source alpha of 0.8, at 0.5 s into a phase a
                    // fade-in gives 0.25*0.8 = 0.2 and a fade-out gives 0.75*0.8 = 0.6.
                    color.a = mFadeDir > 0 ? mSrcAphas[p_i] * (1- (mRuningFadeTime/ mFadeTime)) : (mRuningFadeTime / mFadeTime) * mSrcAphas[p_i];
                    mSprites[p_i].color = color;
                }
            }
            else
            {
                // Flips the direction and restarts both timers, so the delay repeats before every
                // phase.
                mFadeDir = -mFadeDir;
                mRunningDelyTime = 0;
                mRuningFadeTime = 0;
            }
        }
    }
}
