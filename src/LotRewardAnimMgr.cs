/*
 * Runs the draw reveal. OpenOne or OpenAll shows the panel, gives each LotRewardAnimItem its prize
 * and starts its animation, and each box calls OnItemOpenFinish once it has opened. lotteryTimes
 * counts those calls down, and at zero the manager switches mCancerTrigger off, calls
 * LotteryMgr.OpenPrizeShow and starts showing queued prizes. Prizes with award_level above 5 wait
 * in niceRward and are shown one at a time, with CloseRewardPanel opening the next. Instance holds
 * the most recently awakened component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LotRewardAnimMgr : MonoBehaviour
{
    private static LotRewardAnimMgr inc;
    public LotRewardAnimItem[] animItem;
    public GameObject rewardPanel;
    public UISprite rewardIcon;
    public UILabel rewardName;
    public GameObject btn0;
    public GameObject btn1;
    public GameObject btnGoOn;
    public GameObject itemPanel;
    private int lotteryTimes = 0; //一共抽奖次数，用来处理寻宝开箱子全部完毕，再开奖励弹出面板
    public GameObject mCancerTrigger;
    public static LotRewardAnimMgr Instance
    {
        get { return inc; }
    }

    void Awake()
    {
        inc = this;
        // OpenAll reads pelrimex by the same index as these boxes, so it needs at least as many pelrimex as
        // there are boxes.
        this.animItem = this.GetComponentsInChildren<LotRewardAnimItem>();
        // Hide leaves the buttons and item panel active but the whole object inactive, and Show
        // later flips that state.
        Hide();
    }
    private List<LotteryItem> niceRward = new List<LotteryItem>();
    public void Show()
    {
        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(btnGoOn, true);
        NGUITools.SetActive(btn0, false);
        NGUITools.SetActive(btn1, false);
        NGUITools.SetActive(rewardPanel, false);
        NGUITools.SetActive(itemPanel, false);
    }
    public void Hide()
    {
        NGUITools.SetActive(btn0, true);
        NGUITools.SetActive(btn1, true);
        NGUITools.SetActive(itemPanel, true);
        NGUITools.SetActive(btnGoOn, false);
        NGUITools.SetActive(rewardPanel, false);
        NGUITools.SetActive(this.gameObject, false);
    }

    public void OpenOne(int award)
    {
        lotteryTimes = 1;
        Show();
        LotteryItem item = LotteryMgr.Instance.lotteryMap[award];
        LotRewardAnimItem ect = this.animItem[0];
        ect.mIsOpenOne = true;
        // MoveToOpen must run before SetValue, because the Show inside it stops all of the box's
        // coroutines and would cancel a picture download started by SetValue.
        ect.MoveToOpen();
        ect.SetValue(item);
        if (item.award_level > 5) { niceRward.Add(item); }
        for (int i = 1; i < this.animItem.Length; i++)
        {
            LotRewardAnimItem aniItem = this.animItem[i];
            // The other boxes slide to the middle and hide, leaving only box 0 to open.
            aniItem.MoveToHide();
        }
        if (mCancerTrigger != null)
        {
            mCancerTrigger.SetActive(true);
        }
    }

    public void OpenAll(List<int> lotItems)
    {
        // Each finished box counts this down by one, and the end-of-draw steps run once the count
        // reaches zero or below.
        lotteryTimes = 12;
        Show();
        for (int i = 0; i < this.animItem.Length; i++)
        {
            // Each id in lotItems must be a key of lotteryMap, or the indexer throws.
            LotteryItem item = LotteryMgr.Instance.lotteryMap[lotItems[i]];
            LotRewardAnimItem ect = this.animItem[i];
            ect.mIsOpenOne = false;
            ect.MoveBackOpen();
            ect.SetValue(item);
            if (item.award_level > 5) { niceRward.Add(item); }
        }
        if (mCancerTrigger != null)
        {
            mCancerTrigger.SetActive(true);
        }
    }

    IEnumerator OpenRewardPanel()
    {
        TweenScale scale = rewardPanel.GetComponent<TweenScale>();
        scale.ResetToBeginning();
        yield return new WaitForSeconds(0.3f);
        // The oldest queued prize is shown first; if A then B are queued, A shows now and B shows
        // after A's panel is closed.
        LotteryItem item = niceRward[0];
        niceRward.Remove(item);
        scale.PlayForward();
        NGUITools.SetActive(rewardPanel, true);
        PrizeGoodsType type = (PrizeGoodsType)item.type;
        UIDialogMgr.Instance.SetGoodsItemSprite(type, rewardIcon, item.award_id, true, false);
        rewardName.text = item.lotter_name;
    }

    public void CloseRewardPanel()
    {
        NGUITools.SetActive(rewardPanel, false);
        if (niceRward != null && niceRward.Count > 0)
        {
            StartCoroutine(OpenRewardPanel());
        }
    }

    public void OnItemOpenFinish()
    {
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LuckyDrawOpenBox, false, 1f, 1f, false);
        lotteryTimes--;
        // The trigger stays on while the boxes open and is switched off when the count is done or
        // the object is disabled.
        if (lotteryTimes <= 0 && mCancerTrigger != null) mCancerTrigger.SetActive(false);
        if (lotteryTimes <= 0)
        {
			    LotteryMgr.Instance.OpenPrizeShow();
        }
        if (lotteryTimes <= 0 && niceRward != null && niceRward.Count > 0)
        {
            StartCoroutine(OpenRewardPanel());
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LuckyDrawTheWinning, false, 1f, 1f, false);
        }
    }
    void OnDisable() {
        if (mCancerTrigger != null) mCancerTrigger.SetActive(false);
    }

}
