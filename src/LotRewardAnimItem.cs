/*
 * Drives one box in the draw animation. It slides with a TweenTransform, shakes its closed state,
 * then swaps to the open state showing the prize. Each Move method restarts the slide and uses
 * delayCall to schedule the next step, with times scaled by index so the boxes open one after
 * another. Show stops every coroutine on the box, and each opened box reports to
 * LotRewardAnimMgr.OnItemOpenFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotRewardAnimItem : MonoBehaviour
{
    public int index;
    public GameObject closeStatus;   //未开启状态
    public GameObject openStatus;    //开启状态
    public UISprite iconSprite;
    public UILabel nameLabel;
    public TweenTransform tween;
    public TweenScale tweenScale;
    public bool mIsOpenOne { get; set; }
    public UITexture mLoadTex;

    void Start()
    {
        Close();
    }

    public void SetValue(LotteryItem lotItem)
    {
        // Award-type prizes get a texture from EntityAwardCache, and every other type gets a
        // sprite set by UIDialogMgr.
        bool isCustom = (PrizeGoodsType)lotItem.type == PrizeGoodsType.PrizeGoods_Award ? true : false;
        mLoadTex.gameObject.SetActive(isCustom);
        iconSprite.gameObject.SetActive(!isCustom);
        if (!isCustom)
        {
            PrizeGoodsType type = (PrizeGoodsType)lotItem.type;
            UIDialogMgr.Instance.SetGoodsItemSprite(type, iconSprite, lotItem.award_id, false, false);
        }
        else
        {
            StartCoroutine(downLoadPicture(lotItem.award_id));
        }
        nameLabel.text = lotItem.lotter_name;
    }
    IEnumerator downLoadPicture(int entityID)
    {
        // The loop waits until scaleIcon has switched to the open state, then polls the 128x128
        // cache every frame until it returns a texture.
        while (!openStatus.activeSelf)
        {
            yield return 0;
        }
        Texture2D tex = null;
        while (tex == null)
        {
            tex = EntityAwardCache.getImageFromLocal(entityID, 128, 128);
            yield return 0;
        }
        mLoadTex.mainTexture = tex;
    }
    //移至中间
    public void MoveToOpen()
    {
        Show();
        Close();
        PlayForward();
        // With a tween delay of 0, a duration of 0.5 and index 3, the box opens at 0.5 + 0.6 = 1.1
        // s.
        StartCoroutine(delayCall(tween.delay + tween.duration + index * 0.2f, Open));
    }
    //移至中间 隐藏
    public void MoveToHide()
    {
        Show();
        Close();
        PlayForward();
        StartCoroutine(delayCall(tween.delay + tween.duration, Hide));
    }
    //原位开启
    public void MoveBackOpen()
    {
        Show();
        Close();
        PlayForward();
        StartCoroutine(delayCall(tween.delay + tween.duration, PlayReverse));
        // The box slides out, reverses after one leg and opens after both legs; with a 0.5 s leg
        // and index 3 that is 1.0 + 0.6 = 1.6 s.
        StartCoroutine(delayCall((tween.delay + tween.duration) * 2f + index * 0.2f, Open));
    }
    delegate void DelayCallHandle();

    IEnumerator delayCall(float time, DelayCallHandle callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }

    private void PlayForward()
    {
        this.tween.PlayForward();
        // Resetting after PlayForward restarts the slide from its start even if it has already
        // run.
        this.tween.ResetToBeginning();
    }

    private void PlayReverse()
    {
        this.tween.PlayReverse();
    }

    public void Show()
    {
        NGUITools.SetActive(this.gameObject, true);
        this.StopAllCoroutines();
        // This clears any offset left by an interrupted shake before the next run.
        this.closeStatus.transform.localPosition = Vector3.zero;
        iTween.Stop(this.closeStatus);
    }

    public void Hide()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void Close()
    {
        this.closeStatus.SetActive(true);
        this.openStatus.SetActive(false);
    }

    public void Open()
    {
        if (mIsOpenOne)
        {
            this.tween.transform.position = this.tween.to.transform.position;
        }
        iTween.ShakePosition(closeStatus, new Vector3(0.01f, 0.01f, 0.0f), 0.5f);
        StartCoroutine(scaleIcon());
    }
    IEnumerator scaleIcon()
    {
        // Waiting 0.6 s lets the 0.5 s shake finish before the closed state is hidden.
        yield return new WaitForSeconds(0.6f);
        this.closeStatus.SetActive(false);
        this.openStatus.SetActive(true);
        yield return new WaitForEndOfFrame();
        this.tweenScale.ResetToBeginning();
        this.tweenScale.PlayForward();
        yield return new WaitForEndOfFrame();
        LotRewardAnimMgr.Instance.OnItemOpenFinish();
    }
}
