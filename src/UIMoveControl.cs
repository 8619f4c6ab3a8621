using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slides between the pages in mMoveTrans, which take turns: next pushes the page shown out to the
/// left and brings the following one in from the right, previous the other way round.
/// mCallbackStartMove(page, isNext) is called as a slide starts, page being the index of the page
/// coming in; mCallbackMoveFinshed(page) once it is in place. A move asked during a slide is
/// ignored.
/// </summary>
public class UIMoveControl : MonoBehaviour
{
    public List<Transform> mMoveTrans = new List<Transform>();
    public float mMoveDistance = 720f;
    public float mMoveTime = 0.3f;

    public Action<int> mCallbackMoveFinshed;
    public Action<int, bool> mCallbackStartMove;

    private int mShowIndex = 0;
    private bool mMoving = false;
    private float mMoveTimer = 0f;
    private float mDirection = -1f;     // -1: towards the left (next), 1: towards the right (previous)
    private Transform mOutTrans;
    private Transform mInTrans;

    public void MovePreTrans()
    {
        StartMove(false);
    }

    public void MoveNextTrans()
    {
        StartMove(true);
    }

    void StartMove(bool isNext)
    {
        if (mMoving)
        {
            return;
        }

        mOutTrans = mMoveTrans[mShowIndex];
        mShowIndex = (mShowIndex + 1) % mMoveTrans.Count;
        mInTrans = mMoveTrans[mShowIndex];
        mDirection = isNext ? -1f : 1f;
        mMoveTimer = 0f;
        mMoving = true;
        SetX(mOutTrans, 0f);
        SetX(mInTrans, -mDirection * mMoveDistance);

        if (mCallbackStartMove != null)
        {
            mCallbackStartMove(mShowIndex, isNext);
        }
    }

    void Update()
    {
        if (!mMoving)
        {
            return;
        }

        mMoveTimer += Time.unscaledDeltaTime;
        float t = mMoveTime > 0f ? Mathf.Clamp01(mMoveTimer / mMoveTime) : 1f;
        SetX(mOutTrans, mDirection * mMoveDistance * t);
        SetX(mInTrans, -mDirection * mMoveDistance * (1f - t));

        if (t >= 1f)
        {
            mMoving = false;
            if (mCallbackMoveFinshed != null)
            {
                mCallbackMoveFinshed(mShowIndex);
            }
        }
    }

    static void SetX(Transform trans, float x)
    {
        Vector3 pos = trans.localPosition;
        pos.x = x;
        trans.localPosition = pos;
    }
}
