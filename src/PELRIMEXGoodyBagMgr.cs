/*
 * Singleton dialog wrapper around the reward window. The first access to Instance loads the dialog
 * and caches its component. Each public call forwards to the main UI only when it is assigned.
 */
using UnityEngine;

public class PELRIMEXGoodyBagMgr : UIBaseDialog 
{
	static PELRIMEXGoodyBagMgr instance;
	public static PELRIMEXGoodyBagMgr Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject UIObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndGoodyBagMgr);
				instance = UIObject.GetComponent<PELRIMEXGoodyBagMgr>();
			}
			return instance;
		}
	}
	public PELRIMEXGoodyBagMainUI mGoodyBagMainUI;

	public void OpenGoodyBagMainUI()
	{
		if(mGoodyBagMainUI != null)
		{
			// Records this dialog as the current one, so the dialog manager's CloseDialog call
			// reaches it.
			UIDialogMgr.Instance.mCurrentDialog = instance;
			mGoodyBagMainUI.OpenGoodyBagMainUI ();
		}
	}

	public void CloseGoodyBagMainUI()
	{
		if (mGoodyBagMainUI != null) 
		{
			mGoodyBagMainUI.CloseGoodyBagMainUI ();
		}
	}

	public void SetGetRewardType(GetRewardType type)
	{
		if (mGoodyBagMainUI != null) 
		{
			mGoodyBagMainUI.SetGetRewardType (type);
		}
	}

	void Start () {
	
	}

	void Update () {
	
	}

	public void UpdataDayTaskItemUI()
	{
		if (mGoodyBagMainUI != null) 
		{
			mGoodyBagMainUI.UpdataDayTaskItem ();
		}
	}

    public void UpdateTollgateTaskTips()
    {
        if (mGoodyBagMainUI != null)
        {
            mGoodyBagMainUI.UpdateTollgateTaskTips();
        }
    }

	public void UpdateDayTaskTips()
	{
		if (mGoodyBagMainUI != null) 
		{
			mGoodyBagMainUI.UpdateDayTaskTips ();
		}
	}

	public void UpdateAchieveTips()
	{
		if (mGoodyBagMainUI != null) 
		{
			mGoodyBagMainUI.UpdateAchieveTips ();
		}
	}

	public void UpdataAchieveItemUI()
	{
		if (mGoodyBagMainUI != null) {
			mGoodyBagMainUI.UpdataAchieveItem();
		}
	}
	/// <summary>
	/// Closing the dialog closes the main UI and its three tab panels.
	/// </summary>
	public override void CloseDialog ()
	{
		CloseGoodyBagMainUI ();
	}
}
