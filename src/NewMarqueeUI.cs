/*
 * Scrolls queued text leftward in labels drawn from a reuse pool. FillTextData queues a line and
 * starts a label if none is moving. Each label tweens in two stages: when the first ends, OnDewap
 * starts the next label and sends this one on, and when the second ends, OnDisDewap returns it to
 * the pool. Disabling the object hides every moving label and pools it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewMarqueeUI : MonoBehaviour 
{
    private const float mMoveSpeed = 200f;
    private const float mBgTotleLength = 800f;
    public UILabel mMarqueeLabel;
    List<string> mMarqueeList = new List<string>();
    List<UILabel> mNoUseLabel = new List<UILabel>();
    List<UILabel> mUseLabel = new List<UILabel>();
    Vector3 mStartMovePos = new Vector3(400f, 0, 0);

    public void FillTextData(string text)
    {
        mMarqueeList.Add(text);
        // While labels are moving, the text waits in the queue until the next OnDewap takes it.
        if (mUseLabel.Count <= 0)
        {
            InstanceNewLabel();
        }
    }

    #region Tween
    public void OnDewap(TweenPosition tween)
    {
        // Always starts another label, so once started the chain keeps running, using empty text
        // when the queue is empty.
        InstanceNewLabel();
        MoveToEnd(tween);
    }

    public void OnDisDewap(TweenPosition tween)
    {
        UILabel label = tween.GetComponent<UILabel>();
        if (label != null && tween != null)
        {
            mUseLabel.Remove(label);
            label.gameObject.SetActive(false);
            mNoUseLabel.Add(label);
        }
    }
    #endregion

    #region Func
    private void InstanceNewLabel()
    {
        UILabel label = GetCurrentMarqueeLabel();
        label.gameObject.SetActive(true);
        label.text = string.Empty + GetCurrentText();
        // For a 300-wide label the tween runs from x 400 to x -100, 500 units over 500/200 = 2.5
        // s, so the next label starts after this one has moved its width plus 200.
        float totleLength = label.width + mMoveSpeed;

        TweenPosition tween = label.GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.from = mStartMovePos;
            tween.to = mStartMovePos - new Vector3(totleLength, 0, 0);
            tween.duration = totleLength / mMoveSpeed;
            tween.callWhenFinished = "OnDewap";
            tween.eventReceiver = gameObject;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        mUseLabel.Add(label);
    }

    private void MoveToEnd(TweenPosition tween)
    {
        UILabel label = tween.GetComponent<UILabel>(); ;
        if (tween != null && label != null)
        {
            float duration = 600f;
            tween.from = tween.transform.localPosition;
            // Runs from the current position to 400 minus (width + 800) over a fixed 600/200 = 3
            // s. For a 300-wide label that is -100 to -700, 600 units, keeping the same 200 per
            // second.
            tween.to = mStartMovePos - new Vector3(label.width + mBgTotleLength, 0, 0);
            tween.duration = duration / mMoveSpeed;
            tween.callWhenFinished = "OnDisDewap";
            tween.eventReceiver = gameObject;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    private UILabel GetCurrentMarqueeLabel()
    {
        UILabel label = null;
        // Reuses the oldest pooled label, or otherwise clones the template mMarqueeLabel as a
        // child.
        if (mNoUseLabel.Count > 0)
        {
            label = mNoUseLabel[0];
            mNoUseLabel.RemoveAt(0);
        }
        else
        {
            GameObject obj = NGUITools.AddChild(gameObject, mMarqueeLabel.gameObject);
            label = obj.GetComponent<UILabel>();
        }
        return label;
    }

    private string GetCurrentText()
    {
        if (mMarqueeList.Count <= 0)
        {
            return string.Empty;
        }
        string msg = mMarqueeList[0];
        mMarqueeList.RemoveAt(0);
        return msg;
    }
    #endregion

    void OnDisable()
    {
        UILabel label = null;
        // Moving labels go back to the pool, while queued text stays in mMarqueeList.
        for (int i = 0; i < mUseLabel.Count; i++)
        {
            label = mUseLabel[i];
            label.gameObject.SetActive(false);
            iTween.Stop(label.gameObject);
            mNoUseLabel.Add(label);
        }
        mUseLabel.Clear();
    }
}
