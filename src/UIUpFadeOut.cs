using System;
using UnityEngine;

/// <summary>
/// Floats the object up by mUpDistance while its widgets fade out, over the time StartUpFade is
/// given; then mEndCallBackFunction gets the object, which stays where it ended, invisible, until
/// the next start or ResetUpFade puts it back.
/// </summary>
public class UIUpFadeOut : MonoBehaviour
{
    public float mUpDistance = 100f;

    public Action<GameObject> mEndCallBackFunction;

    private bool mFading = false;
    private bool mHasStartY = false;
    private float mStartY;
    private float mDurTime;
    private float mTimer;

    public void StartUpFade(float durTime)
    {
        ResetUpFade();
        mDurTime = durTime;
        mTimer = 0f;
        mFading = true;
    }

    /// <summary>
    /// Stops a fade and puts the object back where it started, fully visible.
    /// </summary>
    public void ResetUpFade()
    {
        if (!mHasStartY)
        {
            mStartY = transform.localPosition.y;
            mHasStartY = true;
        }
        mFading = false;
        Apply(0f);
    }

    void Update()
    {
        if (!mFading)
        {
            return;
        }

        mTimer += Time.deltaTime;
        float t = mDurTime > 0f ? Mathf.Clamp01(mTimer / mDurTime) : 1f;
        Apply(t);
        if (t >= 1f)
        {
            mFading = false;
            if (mEndCallBackFunction != null)
            {
                mEndCallBackFunction(gameObject);
            }
        }
    }

    void Apply(float t)
    {
        Vector3 pos = transform.localPosition;
        pos.y = mStartY + mUpDistance * t;
        transform.localPosition = pos;
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
        {
            widget.alpha = 1f - t;
        }
    }
}
