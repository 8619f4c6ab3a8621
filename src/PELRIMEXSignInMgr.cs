/*
 * Lazily loaded singleton for the sign-in windows. Open asks the player stats to sync server time,
 * with OnLoadData as the callback. OnLoadData opens the main window only when today is not yet
 * signed. The remaining methods forward to the main window and the award dialog when those are
 * assigned.
 */
using UnityEngine;

public class PELRIMEXSignInMgr : MonoBehaviour {

	private static PELRIMEXSignInMgr instance;


	//===========主界面============//
	public PELRIMEXSignInMainUI mPELRIMEXSignInMainUI;


	//===========领取奖品对话框============//
	public PELRIMEXSignInAwardDialogUI mPELRIMEXAwardDialogUI;

	public static PELRIMEXSignInMgr Instance
	{
		get
		{
			// The first access loads the sign-in dialog through UIDialogMgr and caches its
			// component.
			if (instance == null) 
			{
				GameObject tGameObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXSignInMgr);
				instance = tGameObject.GetComponent<PELRIMEXSignInMgr>();
			}
			return instance;
		}
	}

	public void Open ()
	{
		PlayerStats tPlayerStat = GameProfile.SharedInstance.Player;
		if(tPlayerStat != null)
		{
			tPlayerStat.LoadServerTimeData(OnLoadData);
		}

	}

	public void OnLoadData()
	{
		bool tIsSignIn = GameProfile.SharedInstance.Player.mPELRIMEXSignInDataMgr.TodayIsSign();

		// A day that is already signed leaves the main window closed.
		if (!tIsSignIn) {
			OpenPELRIMEXSignInMainUI ();
		}
	}


	public void OpenPELRIMEXSignInMainUI()
	{
		if (mPELRIMEXSignInMainUI != null)
		{
			mPELRIMEXSignInMainUI.OpenMainUI();
		}
	}

	public void ClosePELRIMEXSignInMainUI()
	{
		if (mPELRIMEXSignInMainUI != null)
		{
			mPELRIMEXSignInMainUI.CloseMainUI();
		}
	}



	public void OpenPELRIMEXAwardDialogUI(int targetNum, int targetAward, bool isPreview)
	{
		if (mPELRIMEXAwardDialogUI != null)
		{
			mPELRIMEXAwardDialogUI.OpenMainUI(targetNum, targetAward,isPreview);
		}
	}

	public void ClosePELRIMEXAwardDialogUI()
	{
		if (mPELRIMEXAwardDialogUI != null)
		{
			mPELRIMEXAwardDialogUI.CloseMainUI();
		}
	}





}
