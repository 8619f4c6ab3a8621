/*
 * Renders one row of the daily task list and handles its claim button. OpenDayTaskItem stores the
 * task, then refreshes the description, button state and reward icons from it. A claim click moves
 * the task to the claimed list, grants every prize of its award id and shows the reward dialog. It
 * then asks the goody bag manager to rebuild the list and tips, and saves the profile. The row's
 * look comes from the eDayTaskBtnState the caller passes in, not from the task's own state.
 */
using System.Collections.Generic;  
using System.Collections.Generic;
using UnityEngine;

public class DayTaskItem : MonoBehaviour {
    //奖励
    public List<CommonIcon> mAwardItems;

    //领取奖励按钮
    public GameObject mClaimedBtn;

    //已完成（灰色的）
    public GameObject mFinshClaimedObj;

    //任务描述
    public UILabel mDayTaskDesLabel;

    /// <summary>
    /// Set by OpenDayTaskItem and read by the click handler and every update method, so a row must
    /// be opened before its button is used.
    /// </summary>
    private DayTaskBaseData mDayTaskBaseData;

    void Start() {
        UIEventListener.Get(mClaimedBtn).onClick += OnClickClaimedBtn;
    }

    private void OnClickClaimedBtn(GameObject go) {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null) {
            // The prizes below are granted whatever this call did; only rows opened in the Claimed
            // state have an enabled button, as set by UpdataDayTaskBtn.
            player.mDayTaskDataMgr.AcquireDayTaskAward(mDayTaskBaseData.nTaskID);
            List<PrizeShowData> allAwards = PrizeDataMgrMgr.Instance.GetPrizeInfo(mDayTaskBaseData.nAwardID);
            int listcount = allAwards.Count;
            PrizeShowData prizeData = null;
            string moneyStatSDK = string.Empty;
            for (int i = 0; i < listcount; i++) {
                prizeData = allAwards[i];
                moneyStatSDK = string.Empty;
                ItemData oData = null;
                // Coin and diamond prizes each get their own statistics code as a string; other
                // item types, and goods ids missing from the item table, pass an empty code.
                if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(prizeData.nGoodsId, out oData)) {
                    eItemType eType = (eItemType)oData.nItemType;
                    if (eType == eItemType.ItemType_Coin) {
                        moneyStatSDK = ((int)eStatisticsSDK.T_Daytask) + string.Empty;
                    } else if (eType == eItemType.ItemType_Diamond) {
                        moneyStatSDK = ((int)eStatisticsSDK.D_Daytask) + string.Empty;
                    }
                }

                player.CommonAddAwardItem(prizeData.eGoodsType, prizeData.nGoodsId, prizeData.nGoodsNum, moneyStatSDK);
            }

            WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);

            PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(allAwards, "任务奖励");

            // This rebuilds the list, so right after the click this row may be reassigned to a
            // different task.
            PELRIMEXGoodyBagMgr.Instance.UpdataDayTaskItemUI();
            PELRIMEXGoodyBagMgr.Instance.UpdateDayTaskTips();
            GameProfile.SharedInstance.Serialize();
        }
    }

    private void UpdataDayTaskBtn(eDayTaskBtnState state) {
        // Every state sets both the button and the grey finished marker, because rows are reused
        // and may still show the previous task's look.
        NGUITools.SetActive(mClaimedBtn, true);
        if (state == eDayTaskBtnState.eDayTaskBtnState_Claimed) {
            mClaimedBtn.GetComponent<UIButton>().isEnabled = true;
            NGUITools.SetActive(mFinshClaimedObj, false);
        } else if (state == eDayTaskBtnState.eDayTaskBtnState_NotClaimed) {
            mClaimedBtn.GetComponent<UIButton>().isEnabled = false;
            NGUITools.SetActive(mFinshClaimedObj, false);
        } else if (state == eDayTaskBtnState.eDayTaskBtnState_FinishClaimed) {
            NGUITools.SetActive(mClaimedBtn, false);
            NGUITools.SetActive(mFinshClaimedObj, true);
        }
    }

    private void UpdataDayTaskDes(eDayTaskBtnState state) {
        // Claimed rows display the task total, and all other rows display the current progress.
        int CurrentTimes = state == eDayTaskBtnState.eDayTaskBtnState_FinishClaimed ? mDayTaskBaseData.nTotleTimes : mDayTaskBaseData.nCurrentTimes;
        mDayTaskDesLabel.text = "" + mDayTaskBaseData.strTaskDes + " [fff000]当前 " + CurrentTimes + "[-]";
    }

    /// <summary>
    /// Fills one icon per prize and hides any slot beyond the prize count; prizes beyond the slot
    /// count are not shown. For example, with 3 slots and 2 prizes, slots 0 and 1 open and slot 2
    /// closes.
    /// </summary>
    private void UpdataAwardItem() {
        List<PrizeShowData> allAwards = PrizeDataMgrMgr.Instance.GetPrizeInfo(mDayTaskBaseData.nAwardID);
        PrizeShowData prizeData = null;
        int listcount = allAwards.Count;
        int assetlistSize = mAwardItems.Count;
        for (int i = 0; i < assetlistSize; i++) {
            if (i >= listcount) {
                mAwardItems[i].CloseCommonIcon();
            } else {
                prizeData = allAwards[i];
                string numLabel = "x" + prizeData.nGoodsNum;
                mAwardItems[i].OpenCommonIcon(prizeData.eGoodsType, prizeData.nGoodsId, numLabel, false);
            }
        }
    }

    private void UpdataAwardTip(eDayTaskBtnState state) {
    }

    public void OpenDayTaskItem(DayTaskBaseData data, eDayTaskBtnState state) {
        mDayTaskBaseData = data;
        NGUITools.SetActive(gameObject, true);
        UpdataDayTaskDes(state);
        UpdataDayTaskBtn(state);
        UpdataAwardItem();
    }

    public void CloseDayTaskItem() {
        NGUITools.SetActive(gameObject, false);
    }
}
