/*
 * One row of the achievement list. OpenAchieveItem remembers the achievement id, shows the row,
 * sets its button state and fills its labels, progress bar and medal from an AchievementData.
 * Clicking the claim button adds to the player's achievement score whatever
 * mAchieveMgr.ClainmedAchieve returns for that id, saves, and asks the goody bag manager to
 * rebuild the achievement rows and tips. The row's new state comes from that rebuild rather than
 * from this component.
 */
using UnityEngine;

public class AchieveItem : MonoBehaviour {

    public GameObject mClaimedBtn;
    public GameObject mFinishClaimedBtn;
    public UILabel mAchieveDesLabel;
    public UILabel mAchieveFinishLabel;
    public UILabel mAchieveCountLabel;
    public UISlider mProgressSprite;
    public UISprite mMedalSprite;

    /// <summary>
    /// Set by OpenAchieveItem and read only by the click handler.
    /// </summary>
    private int mAchieveID;
	// Use this for initialization
	void Start () {
        UIEventListener.Get(mClaimedBtn).onClick += OnCliceAchieveBtn;
	}

    private void OnCliceAchieveBtn(GameObject go)
    {
        PlayerStats playerInfo = GameProfile.SharedInstance.Player;
        if(playerInfo != null)
		{
			// The score gained is whatever the achievement manager returns for this id.
			playerInfo.nAchieveScore += playerInfo.mAchieveMgr.ClainmedAchieve(mAchieveID);
			GameProfile.SharedInstance.Serialize();
            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy);

            // This row's own button and labels are not touched here; the manager's rebuild reopens
            // the rows with fresh state.
            PELRIMEXGoodyBagMgr.Instance.UpdataAchieveItemUI();
            PELRIMEXGoodyBagMgr.Instance.UpdateAchieveTips();
		}
    }

    /// <summary>
    /// Claimed enables the claim button, NotClaimed shows it disabled, and FinishClaimed hides it
    /// and shows the finished marker instead.
    /// </summary>
    private void UpdataAchieveBtn(eAchieveBtnState state)
    {
        if (state == eAchieveBtnState.eAchieveBtnState_Claimed)
        {
            mClaimedBtn.GetComponent<UIButton>().isEnabled = true;
            NGUITools.SetActive(mFinishClaimedBtn, false);
        }
        else if (state == eAchieveBtnState.eAchieveBtnState_NotClaimed)
        {
            mClaimedBtn.GetComponent<UIButton>().isEnabled = false;
            NGUITools.SetActive(mFinishClaimedBtn, false);
        }
        else if (state == eAchieveBtnState.eAchieveBtnState_FinishClaimed)
        {
            NGUITools.SetActive(mClaimedBtn, false);
            NGUITools.SetActive(mFinishClaimedBtn, true);
        }
    }

    //奖杯与个数一起的labl、奖杯屏幕底部的label、进度条
    private void UpdataLabel(AchievementData data, eAchieveBtnState state)
    {
        // Every '#' in the description becomes the total count; "Run # times" with nTotleTimes 10
        // reads "Run 10 times".
        string desChange = data.strDes;
        mAchieveDesLabel.text = "" + desChange.Replace("#","" + data.nTotleTimes);
        mAchieveFinishLabel.text = "" + data.nGetScore;
        int nCompleteCount = 0;
        //白色的奖杯
        if (state != eAchieveBtnState.eAchieveBtnState_FinishClaimed)
        {
            // Rows that are not finished show real progress; finished rows below show the full
            // total regardless of nFinshTimes.
            nCompleteCount = data.nFinshTimes;
        }
        else//被completed的奖杯
        {
            nCompleteCount = data.nTotleTimes;
        }
        mAchieveCountLabel.text = "" + nCompleteCount + "/" + data.nTotleTimes;
        // 3 of 10 done gives a fill of 0.3.
        mProgressSprite.value = nCompleteCount / (float)data.nTotleTimes;
        // The medal sprite index counts down from quality: quality 1 selects "AchievementIcon3"
        // and quality 4 selects "AchievementIcon0".
        int nIndex = 4 - data.nQuality;
        mMedalSprite.spriteName = "AchievementIcon" + nIndex;
    }

    public void OpenAchieveItem(AchievementData data, eAchieveBtnState state)
    {
        mAchieveID = data.nAchieveID;
        NGUITools.SetActive(gameObject, true);
        UpdataAchieveBtn(state);
        UpdataLabel(data, state);
    }

    public void CloseAchieveItem()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
