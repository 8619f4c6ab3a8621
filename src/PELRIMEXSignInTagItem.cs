/*
 * Marks one day of the sign-in calendar. Past days show a done or undone mark according to their
 * flag. The current day shows the done mark once signed and nothing before that, and future days
 * show neither. With no player, the current day counts as 0, so every day is treated as future.
 */
using UnityEngine;

public class PELRIMEXSignInTagItem : MonoBehaviour {

	public UILabel mSignNumLable;
	public GameObject mUndoneSignObj;
	public GameObject mDoneSignObj;

	/// <summary>
	/// Entry shown by this tag; OpenItem must set it before UpdateItem runs.
	/// </summary>
	private SignInData mSignInData;


	public void OpenItem(SignInData data)
	{
		this.gameObject.SetActive(true);
		mSignInData = data;
		UpdateItem ();
	}

	public void UpdateItem()
	{
		mSignNumLable.text = ""+mSignInData.nSignInID;

		int tCurrentDay = 0;
		PlayerStats tPlayerStat = GameProfile.SharedInstance.Player;
		if(tPlayerStat != null)
		{
			tCurrentDay = tPlayerStat.mPELRIMEXSignInDataMgr.nCurrentDay;
		}


		if (tCurrentDay > mSignInData.nSignInID)
		{
			if (mSignInData.bIsDoneSignIn) 
			{
				mUndoneSignObj.SetActive (false);
				mDoneSignObj.SetActive (true);
			} else {
				mUndoneSignObj.SetActive (true);
				mDoneSignObj.SetActive (false);
			}
		}else if (tCurrentDay == mSignInData.nSignInID)
		{
			if (mSignInData.bIsDoneSignIn) 
			{
				mUndoneSignObj.SetActive (false);
				mDoneSignObj.SetActive (true);
			} else {
				mUndoneSignObj.SetActive (false);
				mDoneSignObj.SetActive (false);
			}
		}else{
			mUndoneSignObj.SetActive (false);
			mDoneSignObj.SetActive (false);
		}
	}



	public void CloseItem()
	{
		this.gameObject.SetActive(false);
	}
}
