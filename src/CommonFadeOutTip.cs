/*
 * Slides a tip label in from leftPoint to middlePoint, holds it, slides it out to rightPoint and
 * then hides itself. The 0.3 s move-in starts at t=0, and stay waits 2.3 s from that same moment,
 * so the label rests for about 2 s. The move-out runs from 2.3 s to 2.5 s, and the object closes
 * at 2.6 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CommonFadeOutTip : MonoBehaviour {
    public UILabel mCommonTipLab;
    //左边行动点
    public Transform leftPoint;

    //中间点 
    public Transform middlePoint;

    //右边点
    public Transform rightPoint;

    public void OpenCommFadeOutTip(string strTips)
    {
        gameObject.SetActive(true);
        resetParam();
        mCommonTipLab.text = strTips;
        fadeIn();
    }
    public void CloseCommFadeOutTip()
    {
        gameObject.SetActive(false);
        resetParam();
    }

    /// <summary>
    /// Snaps the label back to the left start point so the next open begins from the left.
    /// </summary>
    private void resetParam()
    {
        mCommonTipLab.transform.localPosition = leftPoint.localPosition;
    }

    private void fadeIn()
    {
        iTween.MoveTo(mCommonTipLab.gameObject, iTween.Hash("position", middlePoint.localPosition,
                                                            "time", 0.3f,
                                                            "easeType", iTween.EaseType.easeInOutSine,
                                                            "islocal", true));
        StartCoroutine(stay());
    }

    IEnumerator stay()
    {
        yield return new WaitForSeconds(2.3f);
        StartCoroutine(fadeOut());
    }

    IEnumerator fadeOut()
    {
        iTween.MoveTo(mCommonTipLab.gameObject, iTween.Hash("position", rightPoint.localPosition,
                                                            "time", 0.2f,
                                                            "easeType", iTween.EaseType.easeInOutSine,
                                                            "islocal", true));
        yield return new WaitForSeconds(0.3f);
        CloseCommFadeOutTip();
    }
}
