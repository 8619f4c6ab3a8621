/*
 * Lets the player spend accumulated achievement score on the next pending achievement award and
 * shows that award's prizes, cost and progress. The shared state is achieveAwardID.
 * UpdataAwardItems sets it to the head of the player's nNotAchieveAwards list, or to -1 when that
 * list is empty, and the other refresh methods read it, so UpdataAwardItems must run before them.
 * OpenAchieveAwardUI and the claim handler both keep that order. A claim removes the id from the
 * pending list, deducts the cost, grants every prize, shows a reward dialog, refreshes the panel
 * and saves the profile.
 */
using UnityEngine;
using System.Collections.Generic;

//achieveAward 成就兑换
public class AchieveAwardUI : MonoBehaviour {
    public GameObject mClaimedAwardBtn;
    public List<PrefabItem> mAwardItems;
    public UILabel mIntegralNumLabel;
    public UILabel mAwardCostNumLabel;
    public GameObject mFinshClaimedAwardTip;
    public UISlider mProgressSprite;

    /// <summary>
    /// Award currently shown; -1 means nothing is left to claim. Only UpdataAwardItems assigns it,
    /// so it stays 0 until the panel is first opened.
    /// </summary>
    private int achieveAwardID;

	// Use this for initialization
	void Start () {
        // The claim button is the only input this panel listens to.
        UIEventListener.Get(mClaimedAwardBtn).onClick += OnClickClaimedAwardBtn;
	}

    private void OnClickClaimedAwardBtn(GameObject gos)
    {
        // With no pending award there is no config row to look up, so the click is ignored.
        if (achieveAwardID == -1)
        {
            return;
        }
        AchievementAwardConfigData data = null;
        if (!LoadConfigMgr.Instance.mDicAchievementAwardConfigData.TryGetValue(achieveAwardID, out data))
        {
            Debug.LogError("not find id = " + achieveAwardID);
            return;
        }
        PlayerStats playerInfo = GameProfile.SharedInstance.Player;
        // Claiming needs score at least equal to the cost: score 120 against cost 100 succeeds and
        // leaves 20, while score 90 does nothing. UpdataClaimeAwardBtn normally disables the
        // button in the second case.
        if (playerInfo != null && playerInfo.nAchieveScore >= data.nAchieveScore)
        {
            // Removing the id here is what lets the later UpdataAwardItems call advance to the
            // next list entry.
            playerInfo.nNotAchieveAwards.Remove(achieveAwardID);
			playerInfo.nAchieveScore -= data.nAchieveScore;
            int nAwardID = data.nAwardID; 
            List<PrizeShowData> prizeInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(nAwardID);
            // 发放奖品
            int nSize = prizeInfo.Count;
            PrizeShowData currentPrize = null;
            string newSkinIndeitify = "";
			// Every prize of the award is granted before the dialog opens, so the dialog reflects
			// what was actually added.
			for(int i = 0; i < nSize; i++)
            {
                // Reset for each prize so that only goods whose item config is coin or diamond
                // pass one of the fixed identifiers below. Other goods, including ones missing
                // from mDicItemData, pass an empty string.
                newSkinIndeitify = "";
                currentPrize = prizeInfo[i];
                ItemData itemData = null;
                if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(currentPrize.nGoodsId, out itemData))
                {
                    eItemType itemType = (eItemType)itemData.nItemType;
                    if (itemType == eItemType.ItemType_Coin)
                    {
                        newSkinIndeitify = 5 + "";
                    }
                    else if (itemType == eItemType.ItemType_Diamond)
                    {
                        newSkinIndeitify = 21 + "";
                    }
                }
                playerInfo.CommonAddAwardItem(currentPrize.eGoodsType, currentPrize.nGoodsId, currentPrize.nGoodsNum, newSkinIndeitify);
            }
            // The dialog receives the whole prize list at once rather than one popup per prize.
            PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(prizeInfo, "", null, false); //弹出以恭喜获得xx, 确定
            // Items must refresh first because that call moves achieveAwardID to the new list head
            // or to -1, and the score, tip and button refreshes all read it.
            UpdataAwardItems();
            UpdataAwardScore();
            UpdataClaimeTip();
            UpdataClaimeAwardBtn();

            // 刷新 人物选择界面
            WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);
			// Saves the reduced score, the shortened pending list and the granted goods together.
			GameProfile.SharedInstance.Serialize();
        }
    }
	// 奖励物品
    private void UpdataAwardItems()
    {
        //achieveAward需要显示第一个没升级的
        PlayerStats playerInfo = GameProfile.SharedInstance.Player;
        // If there is no player, achieveAwardID keeps whatever value it had before.
        if (playerInfo != null)
        {
            if (playerInfo.nNotAchieveAwards.Count <= 0)
            {
                achieveAwardID = -1;
                return;
            }
            else
            {
                // The list head is always shown, so awards are claimed strictly in list order.
                achieveAwardID = playerInfo.nNotAchieveAwards[0];
            }
        }
        AchievementAwardConfigData data = null;
        if (!LoadConfigMgr.Instance.mDicAchievementAwardConfigData.TryGetValue(achieveAwardID, out data))
        {
            Debug.LogError("not find id = " + achieveAwardID);
            return;
        }

        List<PrizeShowData> prizeInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(data.nAwardID);
        PrizeShowData currentPrize = null;
        
        //奖励物品个数有多少个
        int reawardCount = prizeInfo.Count;
        //初始化第i个奖励
        for (int i = 0; i < reawardCount; i++)
        {
            //如果还没有超出界面框的个数
            if (i < mAwardItems.Count)
            {
                // Prizes fill slots in order; any prize beyond the slot count is not displayed.
                // For example, 5 prizes with 4 slots shows only the first four.
                currentPrize = prizeInfo[i];
                mAwardItems[i].OpenItemIcon(currentPrize.eGoodsType, currentPrize.nGoodsId, false);
                mAwardItems[i].SetNumLabel(currentPrize.nGoodsNum.ToString());
            }
        }
        //初始化空格子
        for (int i = reawardCount; i < mAwardItems.Count; i++)
        {
            // Slots past the prize count are emptied: 2 prizes with 4 slots closes slots 2 and 3.
            // When prizes outnumber slots, this loop does not run.
            mAwardItems[i].CloseItemIcon();
        }
    }

    public void UpdataAwardScore()
    {
        // The method is public, so it guards itself against being called while the panel is hidden
        // or after every award has been claimed.
        if (!gameObject.activeSelf || achieveAwardID == -1)
        {
            return;
        }
        AchievementAwardConfigData data = null;
        if (!LoadConfigMgr.Instance.mDicAchievementAwardConfigData.TryGetValue(achieveAwardID, out data))
        {
            Debug.LogError("not find id = " + achieveAwardID);
            return;
        }

        PlayerStats playerInfo = GameProfile.SharedInstance.Player;
        if (playerInfo != null)
        {
            // Shows "score/cost" with the cost part wrapped in an NGUI colour tag that "[-]"
            // closes; score 40 and cost 100 show 40, then /100 in the tag colour.
            mIntegralNumLabel.text = "" + playerInfo.nAchieveScore + "[fff000]" + "/" + data.nAchieveScore + "[-]";
            mAwardCostNumLabel.text = "成就 [fff000]" + data.nAchieveScore + "[-] 兑换一次";
            // The slider fill is score over cost, so 40 against 100 gives 0.4.
            mProgressSprite.value = playerInfo.nAchieveScore / (float)data.nAchieveScore;
        }


    }

    private void UpdataClaimeTip()
    {
        // With every award claimed, the panel empties the prize slots and labels, shows the
        // finished tip and hides the claim button.
        if (achieveAwardID == -1)
        {
            for (int i = 0; i < mAwardItems.Count; i++)
            {
                mAwardItems[i].CloseItemIcon();
            }
            mIntegralNumLabel.text = "";
            mAwardCostNumLabel.text = "";
            mFinshClaimedAwardTip.SetActive(true);
            mClaimedAwardBtn.SetActive(false);
        }
        else
        {
            mFinshClaimedAwardTip.SetActive(false);
            mClaimedAwardBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Enables the claim button only when the current score covers the cost of the shown award. It
    /// relies on achieveAwardID already being set by UpdataAwardItems.
    /// </summary>
    private void UpdataClaimeAwardBtn()
    {
        AchievementAwardConfigData data = null;
        if (!LoadConfigMgr.Instance.mDicAchievementAwardConfigData.TryGetValue(achieveAwardID, out data))
        {
            Debug.LogError("not find id = " + achieveAwardID);
            return;
        }
        PlayerStats playerInfo = GameProfile.SharedInstance.Player;
        if (playerInfo.nAchieveScore >= data.nAchieveScore)
        {
            mClaimedAwardBtn.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            mClaimedAwardBtn.GetComponent<UIButton>().isEnabled = false;
        }
    }

    /// <summary>
    /// Lighter refresh for score changes made elsewhere while the panel is open. It does not
    /// re-read the pending list or the prize slots.
    /// </summary>
    public void UpdataAchieveAwardUI()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        UpdataAwardScore();
        UpdataClaimeAwardBtn();
    }

    /// <summary>
    /// The panel is activated first so that UpdataAwardScore's activeSelf check passes; then the
    /// refreshes run in the order the shared id requires.
    /// </summary>
    public void OpenAchieveAwardUI()
    {
        NGUITools.SetActive(gameObject, true);
        UpdataAwardItems();
        UpdataAwardScore();
        UpdataClaimeTip();
        UpdataClaimeAwardBtn();
    }

    public void CloseAchieveAwardUI()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
