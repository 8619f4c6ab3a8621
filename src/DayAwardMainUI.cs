/*
 * Shows the daily login-reward panel and grants the reward for the player's current streak day.
 * Clicking the award button looks up the slot for nContinuousDay, adds every prize listed for its
 * award id, sets bIsGetDayAward and saves the profile. UpdataDayAwardItem then redraws each day
 * slot from the config table and disables the button once the award is taken. Slots in
 * mDayAwardItems are paired with config entries in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;  

public class DayAwardMainUI : MonoBehaviour {
    private const float mOffsetX = 54.0f;

    public GameObject mAwardButton;

    public GameObject mCloseButton;

    //奖励提示框
    public Transform mAwardTipTrans;

    //奖励提示框
    public Transform mAwardTipSprite;

    public List<DayAwardItem> mDayAwardItems;

    private void Start() {
        UIEventListener.Get(mAwardButton).onClick += OnClickAwardButton;
        UIEventListener.Get(mCloseButton).onClick += OnClickCloseButton;
    }

    private void OnClickCloseButton(GameObject go) {
        CloseDayAwardMainUI();
        WndCharacterSelectUIMgr.Instance.ShowAnnouncementWindow();
    }

    private void OnClickAwardButton(GameObject go) {
        PlayerStats player = GameProfile.SharedInstance.Player;
        // nContinuousDay is 1-based, so day 1 maps to mDayAwardItems[0]; a streak outside the slot
        // range grants nothing and only refreshes the panel. A repeat claim is blocked by
        // UpdataDayAwardItem disabling the button, not by this check.
        if (player != null && player.nContinuousDay >= 1 && player.nContinuousDay <= mDayAwardItems.Count) {
            int dayAwardId = mDayAwardItems[player.nContinuousDay - 1].DayAwardId;
            List<PrizeShowData> allPrizeInfo = PrizeDataMgrMgr.Instance.GetPrizeInfo(dayAwardId);
            if (allPrizeInfo != null) {
                int listcount = allPrizeInfo.Count;
                // The flag is set before the prizes are added, and it is saved together with them
                // by Serialize below.
                player.bIsGetDayAward = 1;
                string sdkText = DsTrack.GetMoneySDKText(eStatisticsSDK.T_DayAwardGet);

                PrizeShowData prizeData = null;
                for (int i = 0; i < listcount; i++) {
                    prizeData = allPrizeInfo[i];
                    player.CommonAddAwardItem(prizeData.eGoodsType, prizeData.nGoodsId, prizeData.nGoodsNum, sdkText);
                }

                WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false, 1.0f, 1.0f);
                GameProfile.SharedInstance.Serialize();
            } else {
                Debug.LogError("not find awardid = " + dayAwardId);
            }
        }

        // Runs even when nothing was granted, so the slots and the button always match the current
        // flag.
        UpdataDayAwardItem();
    }

    private void UpdataDayAwardItem() {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null) {
            int i = 0;
            Dictionary<int, DayAwardData> allData = LoadConfigMgr.Instance.mDicDayAwardData;
            bool isActive = false;
            // Walks config entries in dictionary order and stops once every slot has been filled;
            // extra config entries are ignored.
            foreach (int key in allData.Keys) {
                if (i >= mDayAwardItems.Count) {
                    break;
                }

                isActive = false;
                // A slot shows as claimed when its day is before the streak day, or is the streak
                // day and the award is taken. For example, with nContinuousDay 3 and the flag 0,
                // slots 0 and 1 are active and slot 2 is not.
                if (player.nContinuousDay > i + 1 || (player.nContinuousDay == i + 1 && player.bIsGetDayAward == 1)) {
                    isActive = true;
                }
                // isYesterday is true only for the slot whose 1-based day equals nContinuousDay.
                bool isYesterday = (player.nContinuousDay == i + 1) ? true : false;
                mDayAwardItems[i].UpdataItem(allData[key], isActive, isYesterday);
                ++i;
            }

            if (player.bIsGetDayAward == 1) {
                mAwardButton.GetComponent<UIButton>().isEnabled = false;
            } else {
                mAwardButton.GetComponent<UIButton>().isEnabled = true;
            }
        }
    }

    public void OpenDayAwardMainUI() {
        NGUITools.SetActive(gameObject, true);
        UpdataDayAwardItem();
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1.0f, 1.0f);
    }

    public void CloseDayAwardMainUI() {
        NGUITools.SetActive(gameObject, false);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1.0f, 1.0f);
    }

    public bool GetIsActive() {
        return NGUITools.GetActive(gameObject);
    }
}
