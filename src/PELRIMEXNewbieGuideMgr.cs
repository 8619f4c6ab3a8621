/*
 * Single access point for the newbie guide screens. The first read of Instance loads the guide
 * dialog through the dialog manager and keeps its component for later calls.
 */
using UnityEngine;


/// <summary>
/// Each call is passed on to the guide UI. Every method does nothing while mPELRIMEXNewbieGuideUI is
/// unassigned.
/// </summary>
public class PELRIMEXNewbieGuideMgr : MonoBehaviour
{
	public PELRIMEXNewbieGuideUI mPELRIMEXNewbieGuideUI;
	
	private static PELRIMEXNewbieGuideMgr instance;
	public static PELRIMEXNewbieGuideMgr Instance
	{
		get
		{
			// If the loaded dialog lacks this component, instance stays null and the next access
			// loads the dialog again.
			if(instance == null)
			{
				GameObject instanceGO = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXNewbieGuideMgr);
				instance = instanceGO.GetComponent<PELRIMEXNewbieGuideMgr>();
			}
		
			return instance;
		}
	}
	
	public void OpenPELRIMEXNewbieGuideUI()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.OpenPELRIMEXNewbieGuideUI();
		}
	}
	
	public void ClosePELRIMEXNewbieGuideUI()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.ClosePELRIMEXNewbieGuideUI();
		}	
	}
	
	public void OpenTipFatWomanUI()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.OpenTipFatWomanUI();
		}
	}
	
	public void OpenTipBoss()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.OpenTipBoss();
		}
	}
	
	public void OpenTipTiTongUI()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.OpenTipTiTongUI();
		}
	}

	/// <summary>
	/// Forwards to OpenTipTear, which also marks the tear guide as showing so that closing clears
	/// its profile flag.
	/// </summary>
	public void OpenTipTearUI()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.OpenTipTear();
		}
	}
	
	/// <summary>
	/// Unlike the other tip openers, the bull guide path does not hide the other tips first.
	/// </summary>
	public void OpenBullGuide()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.OpenBullGuideTip();
		}
	}
	
	public void CloseBullGuide()
	{
		if (mPELRIMEXNewbieGuideUI != null)
		{
			mPELRIMEXNewbieGuideUI.CloseBullGuideTip();
		}
	}
}
