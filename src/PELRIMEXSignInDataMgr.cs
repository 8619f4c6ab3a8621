/*
 * Holds the player's monthly sign-in state: one SignInData per configured day, the current day,
 * the accumulated count, the accumulate-reward set index and the first sign-in server time. ToDict
 * and FillData persist this state as string-keyed dictionaries. LoadServerTimeData posts the
 * device id to the server. The reply handler turns the server time into a day number counted from
 * nFristSignInTime, starts a new cycle once that number passes the list length, and then runs the
 * caller's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One day's sign-in flag, matched to its reward config by nSignInID.
/// </summary>
public class SignInData
{
	public int nSignInID;
	public bool bIsDoneSignIn;

	public SignInBasicRewardData configData; 

	public SignInData( SignInBasicRewardData data )
	{
		nSignInID = data.nSignInID;
		bIsDoneSignIn = false;
		configData = data;
	}

	/// <summary>
	/// Restores a saved entry. The done flag is stored as 1 or 0, and configData stays null when
	/// the id has no config entry.
	/// </summary>
	public SignInData (Dictionary<string,object> data)
	{
		if( data.ContainsKey("nSignInID"))
		{
			object obj = data["nSignInID"];
			nSignInID = JSONTools.ReadInt(obj);
		}
		if( data.ContainsKey("bIsDoneSignIn"))
		{
			object obj = data["bIsDoneSignIn"];
			bIsDoneSignIn = JSONTools.ReadInt(obj)==1;
		}

		SignInBasicRewardData mSignInData = null;
		if (LoadConfigMgr.Instance.mDicSignInBasicRewardData.TryGetValue (nSignInID, out mSignInData))
		{
			configData = mSignInData;
		}  

	}

	public Dictionary<string,object> ToDict()
	{
		Dictionary<string,object> dict = new Dictionary<string, object>();
		dict.Add("nSignInID",nSignInID);
		dict.Add("bIsDoneSignIn",bIsDoneSignIn?1:0);
		return dict;
	}

}

public class PELRIMEXSignInDataMgr
{
	public const string MSG_SYNC_SERVERTIME = "activity/servertime";

	public delegate void CB_SYNC_SERVERTIME ();
	/// <summary>
	/// Callback saved by LoadServerTimeData and run by the reply handler after a successful sync.
	/// </summary>
	private CB_SYNC_SERVERTIME onEventSyncServerTime = null;


	private List<SignInData> mSignInDataListData = new List<SignInData>();

	public List<SignInData> SignInDataListData 
	{
		get{ return mSignInDataListData; }
	}

	public int nCurrentDay = 0;
	public int nAccumulateNums = 0;

	public int nSignInIndex = 0;

	public int nFristSignInTime = 0;

	/// <summary>
	/// 数据转换为字典,写文件
	/// </summary>
	/// <returns>The dict.</returns>
	public Dictionary<string,object> ToDict()
	{
		Dictionary<string,object> dict = new Dictionary<string, object>();
		dict.Add("nCurrentDay",nCurrentDay);
		dict.Add("nAccumulateNums",nAccumulateNums);
		dict.Add("nSignInIndex",nSignInIndex);
		dict.Add("nFristSignInTime",nFristSignInTime);

		List<object> SignInDataList = new List<object>();
		for (int index = 0; index < mSignInDataListData.Count; index++) 
		{
			SignInDataList.Add(mSignInDataListData[index].ToDict());
		}
		dict.Add("SignInData",SignInDataList);

		return dict;
	}

	/// <summary>
	/// 读取文件数据
	/// </summary>
	/// <param name="data">Data.</param>
	public void FillData(Dictionary<string,object> data)
	{
		if( data.ContainsKey("nCurrentDay"))
		{
			object obj = data["nCurrentDay"];
			nCurrentDay = JSONTools.ReadInt(obj);
		}
		if( data.ContainsKey("nAccumulateNums"))
		{
			object obj = data["nAccumulateNums"];
			nAccumulateNums = JSONTools.ReadInt(obj);
		}
		if( data.ContainsKey("nSignInIndex"))
		{
			object obj = data["nSignInIndex"];
			nSignInIndex = JSONTools.ReadInt(obj);
		}
		if( data.ContainsKey("nFristSignInTime"))
		{
			object obj = data["nFristSignInTime"];
			nFristSignInTime = JSONTools.ReadInt(obj);
		}


		// When the key is present, the saved list replaces the current entries wholesale. Scalar
		// keys that are absent keep their current values.
		if( data.ContainsKey("SignInData"))			
		{
			IList list = data["SignInData"] as IList;
			mSignInDataListData.Clear();
			Dictionary<string,object> dic = null;
			for (int index = 0; index < list.Count; index++) 
			{
				dic = list[index] as Dictionary<string,object>;
				mSignInDataListData.Add(new SignInData(dic));
			}
		}
	}

	/// <summary>
	/// 判断今天是否签到了
	/// </summary>
	/// <returns><c>true</c> if this instance today is sign; otherwise, <c>false</c>.</returns>
	public bool TodayIsSign()
	{
		if( SignInDataListData != null )
		{
			// Today's entry is the one whose nSignInID equals nCurrentDay. With no such entry, the
			// method reports not signed.
			SignInData tSignInData = SignInDataListData.Find (data => data.nSignInID == nCurrentDay);
			if( tSignInData != null)
			{
				return tSignInData.bIsDoneSignIn;
			}
		}
		return false;
	}

	public void Init()
	{
		nCurrentDay = 1;
		nAccumulateNums = 0;
		nSignInIndex = 1;
		nFristSignInTime = 0;

		mSignInDataListData.Clear ();
		Dictionary<int, SignInBasicRewardData> mSignInBasicRewardData = LoadConfigMgr.Instance.mDicSignInBasicRewardData;
		// Builds one unsigned entry per configured day, in the order the dictionary enumerates its
		// keys.
		foreach (int key in mSignInBasicRewardData.Keys) 
		{
			SignInData tSignInData = new SignInData(mSignInBasicRewardData[key]);
			mSignInDataListData.Add (tSignInData);
		}
	}

	public void ResetData()
	{
		mSignInDataListData.Clear();

	}



	#region server time sync

	public void LoadServerTimeData ( CB_SYNC_SERVERTIME callback)
	{
		Hashtable ht = new Hashtable ();
		ht.Add ( "udid", ISingleton<PVPLocalData>.Instance.UUID );

		onEventSyncServerTime = callback;
		CommonDialogMgr.Instance.WaitUI (true);

		DatacontrollerMgr.shareInstance().PostMessage(GlobalConfig.SERVER_URL + MSG_SYNC_SERVERTIME, NetMessage_SyncServerTime,ht,true);
	}

	private void NetMessage_SyncServerTime(Hashtable ht)
	{
		CommonDialogMgr.Instance.WaitUI (false);

		// A null reply is treated as a timeout. On both failure paths the callback is not run.
		if (ht == null) {
			CommonDialogMgr.Instance.OkUI ("网络超时，请稍后重试！", 0);
			return;
		} else if (int.Parse (ht ["error_code"].ToString ()) != 0) {
			
			Debug.LogError ("erorr at NetMessage_SyncServerTime!");
			return;
		}

		int serverTime = int.Parse(ht ["server_time"].ToString());

		// The first successful sync fixes the start of the cycle and saves the profile at once.
		if (nFristSignInTime == 0) 
		{
			nFristSignInTime = serverTime;
			GameProfile.SharedInstance.Serialize ();
		}

		// Counts whole days since initialTimestamp by integer division by 86400 seconds. With
		// initialTimestamp 0, first time 100000 and server time 200000: tBeginDay is 1 and tCurDay
		// is 2, so nCurrentDay = 2 - 1 + 1 = 2. The day of the first sync is day 1.
		int tBeginDay = (nFristSignInTime - GameController.SharedInstance.initialTimestamp)/86400;
		int tCurDay = (serverTime - GameController.SharedInstance.initialTimestamp)/86400;

		nCurrentDay = tCurDay - tBeginDay + 1;

		//跨月
		if (nCurrentDay > mSignInDataListData.Count) 
		{
			// Moves to the next accumulate-reward set, but stays put once nSignInIndex reaches the
			// set count. With 3 sets, index 3 remains 3.
			if (nSignInIndex < LoadConfigMgr.Instance.mDicSignInAccumulateRewardData.Count) 
			{
				nSignInIndex += 1;
			} 
			nCurrentDay = 1;
			nAccumulateNums = 0;
			// The new cycle starts at this server time, with day 1, a zero count and fresh
			// unsigned entries.
			nFristSignInTime = serverTime;


			mSignInDataListData.Clear ();
			Dictionary<int, SignInBasicRewardData> mSignInBasicRewardData = LoadConfigMgr.Instance.mDicSignInBasicRewardData;
			foreach (int key in mSignInBasicRewardData.Keys) 
			{
				SignInData tSignInData = new SignInData(mSignInBasicRewardData[key]);
				mSignInDataListData.Add (tSignInData);
			}

			GameProfile.SharedInstance.Serialize ();
		}


		if (onEventSyncServerTime != null) 
		{
			onEventSyncServerTime ();
		}

	}

	#endregion


}
