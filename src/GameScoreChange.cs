/*
 * Animates a popup score label. OpenGameScoreTrans activates it, takes the durations for the given
 * state and resets the label's position, scale and alpha. Update advances the timer and runs the
 * state's motion until mDurTime is reached. Then CloseGameScoreTrans hides the object and invokes
 * mEndCallBackFunction. Each animation has a motion-and-scale phase followed by a fade lasting
 * mFadeTime.
 */
using UnityEngine;

public class GameScoreChange : MonoBehaviour 
{
    public UILabel mTrans;

    private float mDurTime = 0f;
    private float mFadeTime = 0f;
    private float mRunningTime = 0f;
    private eGameScoreState mGameScoreState;

    private float mAddGravitySpeed = 0;

    /// <summary>
    /// Both arrays are indexed by the state's integer value, so a state must map to 0, 1 or 2.
    /// </summary>
    private float[] mStateDurTime = { 0.6f, 0.8f, 0.6f };
    private float[] mStateFadeTime = { 0.3f, 0.3f, 0.2f };

    private float mHorizontalSpeed = 200f;
    private float mGravitySpeed = -700f;

    private float mHorizontalDir = 1f;

    private bool mIsSaveLocalScale = false;
    private Vector3 mSrcLocalScale = Vector3.zero;

    public delegate void AnimationEndFunction(GameObject go);
    //动画结束时的回调方法
    public AnimationEndFunction mEndCallBackFunction = null;

    public void OpenGameScoreTrans(eGameScoreState state)
    {
        gameObject.SetActive(true);
        mRunningTime = 0;

        mGameScoreState = state;
        int curStateStep = (int)mGameScoreState;
        mDurTime = mStateDurTime[curStateStep];
        mFadeTime = mStateFadeTime[curStateStep];

        // The integer Random.Range(0,2) yields 0 or 1, which picks right or left.
        int dir = Random.Range(0,2);
        mHorizontalDir = dir == 0 ? 1.0f : -1.0f;

        // AddSubScore starts with an upward speed of 200, which gravity of -700/s brings to zero
        // after about 0.29 s, so the label rises and then falls. The other states start at 0.
        mAddGravitySpeed = state == eGameScoreState.eGameScoreState_AddSubScore ? 200 : 0;

        // The source scale is captured only on the first open, so later opens restore it instead
        // of keeping an enlarged scale left over from before.
        if (mIsSaveLocalScale == false)
        {
            mIsSaveLocalScale = true;
            mSrcLocalScale = mTrans.transform.localScale;
        }
        mTrans.transform.localPosition = Vector3.zero;
        mTrans.transform.localScale = mSrcLocalScale;
        Color color = mTrans.color;
        color.a = 1f;
        mTrans.color = color;
    }

    public void CloseGameScoreTrans()
    {
        gameObject.SetActive(false);
        if (mEndCallBackFunction != null)
        {
            mEndCallBackFunction.Invoke(gameObject);
        }
    }

    void UpdateGameScore()
    {
        if (mGameScoreState == eGameScoreState.eGameScoreState_AddSubScore)
        {
            // The motion phase is the total time minus the fade. With a duration of 0.6 and a fade
            // of 0.3, the label moves for 0.3 s and then fades for 0.3 s.
            float upRateDurTime = mDurTime - mFadeTime;
            if (mRunningTime < upRateDurTime)
            {
                float tValue = mRunningTime / upRateDurTime;

                mAddGravitySpeed += mGravitySpeed * Time.deltaTime;
                mTrans.transform.localPosition += Vector3.up * mAddGravitySpeed * Time.deltaTime;

                // tValue rises from 0 to 1 over the first half of the motion phase and falls back
                // after that. With upRateDurTime 0.3 at 0.225 s, it goes 1.5 → 0.5. The Lerp
                // starts from the current scale, so the label eases toward double size.
                tValue = mRunningTime / (upRateDurTime / 2);
                bool isBig = tValue > 1.0f ? true : false;
                tValue = isBig ? (2 - tValue) : tValue;
                Vector3 tmpScale = mTrans.transform.localScale;
                mTrans.transform.localScale = Vector3.Lerp(tmpScale, mSrcLocalScale * 2.0f, tValue);
            }
            else
            {
                float fadeTime = (mRunningTime - upRateDurTime) / mFadeTime;
                Color color = mTrans.color;
                // Lerping from the current alpha drops it faster than linearly, and it reaches 0
                // once fadeTime hits 1.
                color.a = Mathf.Lerp(color.a, 0f, fadeTime);
                mTrans.color = color;
            }
        }
        else if (mGameScoreState == eGameScoreState.eGameScoreState_SubHp)
        {
            float upRateDurTime = mDurTime - mFadeTime;
            if (mRunningTime < upRateDurTime)
            {
                float tValue = mRunningTime / upRateDurTime;

                mAddGravitySpeed += mGravitySpeed * Time.deltaTime;
                // SubHp drifts sideways at 200 units/s in the chosen direction while falling under
                // gravity from rest.
                mTrans.transform.localPosition +=  Vector3.right * mHorizontalSpeed * Time.deltaTime * mHorizontalDir + Vector3.up * mAddGravitySpeed * Time.deltaTime;

                tValue = mRunningTime / (upRateDurTime / 2);
                bool isBig = tValue > 1.0f ? true : false;
                tValue = isBig ? (2 - tValue) : tValue;
                Vector3 tmpScale = mTrans.transform.localScale;
                mTrans.transform.localScale = Vector3.Lerp(tmpScale, mSrcLocalScale * 2.0f, tValue);
            }
            else
            {
                float fadeTime = (mRunningTime - upRateDurTime) / mFadeTime;
                Color color = mTrans.color;
                color.a = Mathf.Lerp(color.a, 0f, fadeTime);
                mTrans.color = color;
            }
        }
        else if (mGameScoreState == eGameScoreState.eGameScoreState_AddScore)
        {
            float upRateDurTime = mDurTime - mFadeTime;
            if (mRunningTime < upRateDurTime)
            {
                float tValue = mRunningTime / upRateDurTime;
                Vector3 tmpScale = mTrans.transform.localScale;
                // AddScore only grows toward 1.4 times the source scale and does not move.
                mTrans.transform.localScale = Vector3.Lerp(tmpScale, mSrcLocalScale * 1.4f, tValue);
            }
            else
            {
                float fadeTime = (mRunningTime - upRateDurTime) / mFadeTime;
                Color color = mTrans.color;
                color.a = Mathf.Lerp(color.a, 0f, fadeTime);
                mTrans.color = color;
            }
        }
    }

    void Update()
    {
        mRunningTime += Time.deltaTime;

        // The close check runs before the update, so the frame that reaches the duration draws
        // nothing.
        if (mRunningTime >= mDurTime)
        {
            CloseGameScoreTrans();
        }
        else
        {
            UpdateGameScore();
        }
    }
}
