/*
 * Hosts the reward window with three tabs: achievements, daily tasks and stage tasks. A tab chosen
 * from outside through SetGetRewardType or by clicking a toggle is applied by
 * UpdataUIbyGetRewardType, which opens that tab's panel and closes the other two. The same
 * eGetRewardType field is read on open and on clicks. Badge counters for each tab come from the
 * player's counts of rewards ready to collect. Closing hides the window and all three panels.
 */
using UnityEngine;

public class PELRIMEXGoodyBagMainUI : MonoBehaviour 
{
	public GameObject mBackBtn;

	public DayTaskMainUI mDayTaskMainUI;

	public AchieveMainUI mAchieveMainUI;

	public PELRIMEXTollgateTaskMainUI mTollgateTaskMainUI;

	public UIToggle mAchieveCheckbox;

	public UIToggle mDaytaskCheckbox;

    public UIToggle mTollgateTaskCheckbox;

	[SerializeField]
	GameObject mAchieveAwardTip;
	[SerializeField]
	UILabel mAchieveAwardTipsNum;

	[SerializeField]
	GameObject mDaytaskAwardTip;
	[SerializeField]
	UILabel mDaytaskAwardTipsNum;

    [SerializeField]
    private GameObject mTollgateTaskAwardTip;
    [SerializeField]
    private UILabel mTollgateTaskAwardTipsNum;

	/// <summary>
	/// Currently shown tab; onClickCheckbox compares against it to skip redundant refreshes.
	/// </summary>
	GetRewardType eGetRewardType;
	void Start () 
	{
		UIEventListener.Get (mBackBtn).onClick += OnClickCloseBtn;
		UIEventListener.Get (mAchieveCheckbox.gameObject).onClick += onClickCheckbox;
		UIEventListener.Get (mDaytaskCheckbox.gameObject).onClick += onClickCheckbox;
        UIEventListener.Get(mTollgateTaskCheckbox.gameObject).onClick += onClickCheckbox;
	}
	

	void Update () 
	{
		
	}

	void OnClickCloseBtn(GameObject go)
	{
		CloseGoodyBagMainUI ();
		WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI ();
		// The shop's back target becomes the character select window, so returning from the shop
		// lands there.
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
	}

	public void OpenGoodyBagMainUI()
	{
		NGUITools.SetActive (gameObject, true);
		// The stage-task toggle is set first; the next line then checks the toggle of the stored
		// tab.
		mTollgateTaskCheckbox.value = true;
		UpdataUIbyGetRewardType ();
		UpdateAwardTipsNum ();

		WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI (false);
	}

	public void SetGetRewardType(GetRewardType type)
	{
		eGetRewardType = type;
	}

	public void CloseGoodyBagMainUI()
	{
		NGUITools.SetActive (gameObject, false);
		if (mDayTaskMainUI != null) 
		{
			mDayTaskMainUI.CloseDayTaskMainUI ();
		}
		if (mAchieveMainUI != null) 
		{
			mAchieveMainUI.CloseAchieveMainUI ();
		}

        if (mTollgateTaskMainUI != null)
        {
            mTollgateTaskMainUI.CloseTollgateTaskMainUI();
        }
	}

	void onClickCheckbox(GameObject go)
	{
		UIToggle type = go.GetComponent<UIToggle> ();

		// Day task is the fallback when the clicked toggle matches none of the three.
		GetRewardType typeTmp = GetRewardType.eGetRewardType_DayTask;
		if(mAchieveCheckbox == type)
		{
			typeTmp = GetRewardType.eGetRewardType_Achievement;
		}
		else if(mDaytaskCheckbox == type)
		{
			typeTmp = GetRewardType.eGetRewardType_DayTask;
		}
        else if (mTollgateTaskCheckbox == type)
        {
            typeTmp = GetRewardType.eGetRewardType_TollgateTask;
        }

		// Clicking the tab already shown does nothing.
		if(eGetRewardType != typeTmp)
		{
			eGetRewardType = typeTmp;
			UpdataUIbyGetRewardType ();
		}
		
	}

	/// <summary>
	/// Each case checks its own toggle, opens one panel and closes the other two, so one panel is
	/// visible at a time.
	/// </summary>
	void UpdataUIbyGetRewardType()
	{
		switch (eGetRewardType) {
		case GetRewardType.eGetRewardType_Achievement:
			mAchieveCheckbox.isChecked = true;
			if (mDayTaskMainUI != null) 
			{
				mDayTaskMainUI.CloseDayTaskMainUI ();
			}
			if (mAchieveMainUI != null) 
			{
				mAchieveMainUI.OpenAchieveMainUI ();
			}

            if (mTollgateTaskMainUI != null)
            {
                mTollgateTaskMainUI.CloseTollgateTaskMainUI();
            }
			break;
		case GetRewardType.eGetRewardType_DayTask:
			mDaytaskCheckbox.isChecked = true;

			if (mDayTaskMainUI != null) 
			{
				mDayTaskMainUI.OpenDayTaskMainUI ();
			}
			if (mAchieveMainUI != null) 
			{
				mAchieveMainUI.CloseAchieveMainUI ();
			}

            if (mTollgateTaskMainUI != null)
            {
                mTollgateTaskMainUI.CloseTollgateTaskMainUI();
            }

			break;
        case GetRewardType.eGetRewardType_TollgateTask:
            mTollgateTaskCheckbox.isChecked = true;
            if (mDayTaskMainUI != null)
            {
                mDayTaskMainUI.CloseDayTaskMainUI();
            }
            if (mAchieveMainUI != null)
            {
                mAchieveMainUI.CloseAchieveMainUI();
            }

            if (mTollgateTaskMainUI != null)
            {
                mTollgateTaskMainUI.OpenTollgateTaskMainUI();
            }
            break;

		default:
			break;
		}
	}

	public void UpdataDayTaskItem()
	{
		if (mDayTaskMainUI != null) 
		{
			mDayTaskMainUI.UpdataDayTaskItem ();
		}
	}

	public void UpdataAchieveItem()
	{
		if (mAchieveMainUI != null) {
			mAchieveMainUI.UpdataAchieveuUI();
			mAchieveMainUI.UpdataAchieveAwardUI();
		}
	}

	public void UpdateAwardTipsNum()
	{
        UpdateTollgateTaskTips();
		UpdateDayTaskTips ();
		UpdateAchieveTips ();
	}

    public void UpdateTollgateTaskTips()
    {
        int nTollgateTaskIsReceiveNum = 0;
        PlayerStats ps = GameProfile.SharedInstance.Player;
        if (ps != null)
        {
            nTollgateTaskIsReceiveNum = ps.GetReceiveTollgateTaskNum();
        }
        // Counts above 9 show as "9+"; e.g. 12 gives "9+" and 4 gives "4".
        if (nTollgateTaskIsReceiveNum > 9)
        {
            mTollgateTaskAwardTipsNum.text = "9+";
        }
        else
        {
            mTollgateTaskAwardTipsNum.text = string.Empty + nTollgateTaskIsReceiveNum;
        }

        // A zero count hides the badge entirely.
        if (nTollgateTaskIsReceiveNum == 0)
        {
            NGUITools.SetActive(mTollgateTaskAwardTip, false);
        }
        else
        {
            NGUITools.SetActive(mTollgateTaskAwardTip, true);
        }
    }
	public void UpdateDayTaskTips()
	{
		int aa = 0;
		PlayerStats ps = GameProfile.SharedInstance.Player;
		if (ps != null) {
			aa = ps.GetReceiveDayTaskNum();
		}
		if (aa > 9) {
			mDaytaskAwardTipsNum.text = "9+";
		} else {
			mDaytaskAwardTipsNum.text = string.Empty + aa;
		}

		if (aa == 0) {
			NGUITools.SetActive (mDaytaskAwardTip, false);
		} else {
			NGUITools.SetActive (mDaytaskAwardTip, true);
		}
	}
	
	public void UpdateAchieveTips()
	{
		int nAchieveIsreceiveNum = 0;
		PlayerStats ps = GameProfile.SharedInstance.Player;
		if (ps != null) {
			nAchieveIsreceiveNum = ps.GetReceiveAchieveNum();
		}
		if (nAchieveIsreceiveNum > 9) {
			mAchieveAwardTipsNum.text = "9+";
		} else {
			mAchieveAwardTipsNum.text = string.Empty +  nAchieveIsreceiveNum;
		}

		if (nAchieveIsreceiveNum == 0) {
			NGUITools.SetActive (mAchieveAwardTip, false);
		} else {
			NGUITools.SetActive (mAchieveAwardTip,true);
		}
	}
	
	
}
