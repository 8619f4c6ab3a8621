/*
 * Keeps the player's best score and stars for each level, a leaderboard list for each level,
 * rank-range data for each level and one endless-mode range. Converts each of these to and from
 * string-keyed dictionaries for saving. Loaders clear their store and rebuild it from saved data,
 * and the leaderboard loader seeds any configured level with no saved list from config entries.
 * Server results arrive through SetLeveRankData, which merges them by uid, sorts by score and
 * keeps six rows, while GetRankedData and GetMyLevelRank merge the player's own best score in on
 * read. A once-per-UTC-day check, tracked through NowSecond, marks lists for a network refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLeveDataMgr
{
	/// <summary>
	/// Unix time in seconds of the last IsCanPostMessage call; it is 0 before any call, so the
	/// first call always returns true.
	/// </summary>
	public int NowSecond;
	private Dictionary<int, LeveRankBaseLocalData> mDicMyLevelRankData = new Dictionary<int, LeveRankBaseLocalData>();
	private Dictionary<int, LevelRankRangeData> mDicLevelRangeData = new Dictionary<int, LevelRankRangeData>();
	private Dictionary<int, List<LeveRankBaseLocalData>> mDicLeveRankDatas = new Dictionary<int, List<LeveRankBaseLocalData>>();
	private RankRangeData mEndlessRankRangeData = new RankRangeData();
	#region load cached data
	/// <summary>
	/// Returns true when the current UTC time is at least a full day past the start of the UTC day
	/// of the previous call, then stores the current time. Example: a stored 100000 gives a day
	/// start of 86400; at 150000 the gap is 63600 and it returns false, at 172800 it returns true.
	/// Each call overwrites NowSecond, so a second call on the same day returns false.
	/// </summary>
	public bool IsCanPostMessage()
	{
		DateTime dt = System.DateTime.Now;
		TimeSpan ts = dt.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		int oldDayTimeStamp = this.NowSecond - (this.NowSecond % 86400);
		int Interval = Mathf.Abs((int)ts.TotalSeconds - oldDayTimeStamp);
		this.NowSecond = (int)ts.TotalSeconds;
		return (Interval / 86400 >= 1);
	}
	/// <summary>
	/// Gets the level rank data by levelID.
	/// </summary>
	/// <returns>The level rank data.</returns>
	/// <param name="nLevelId">Levelid.</param>
	public LeveRankBaseLocalData GetMyRankData(int nLevelId)
	{
		LeveRankBaseLocalData locData = null;
		if(null == mDicMyLevelRankData)
		{
			mDicMyLevelRankData = new Dictionary<int, LeveRankBaseLocalData>();
		}
		if(!mDicMyLevelRankData.TryGetValue(nLevelId,out locData))
		{
			locData = new LeveRankBaseLocalData();
			locData.score = 0;
			locData.name = PlayerInfoDataMgr.g_Player_name;
			locData.uid = PlayerInfoDataMgr.g_Udid;
			locData.icon = PlayerInfoDataMgr.g_Player_Icon;
			mDicMyLevelRankData.Add(nLevelId,locData);
		}
		return locData;
	}

	/// <summary>
	/// Gets my level rank.
	/// </summary>
	/// <returns>The my level rank.</returns>
	/// <param name="nLevelID">LevelID.</param>
	public int GetMyLevelRank(int nLevelID)
	{
		// Building the sorted list also merges this player's best score into it.
		List<LeveRankBaseLocalData> rankedList = GetRankedData(nLevelID);
		string myId = ISingleton<PVPLocalData>.Instance.UUID;
		if(null != rankedList)
		{
			//Searching by uid
			for (int i = 0; i < 5 && i < rankedList.Count; i++) 
			{
				// Matches by suffix: the UUID only needs to end with the stored uid.
				if (myId.EndsWith (rankedList [i].uid)) 
				{
					return i + 1;
				}
			}
		}
		// Outside the top five, the rank is estimated from this level's range data and the
		// player's score.
		LevelRankRangeData rangeData = GetLevelRankRangeData (nLevelID);
        if (rangeData != null && rangeData.HasBeenFilled) 
		{
			LeveRankBaseLocalData myRankData = GetMyRankData (nLevelID);
			int nRank = rangeData.CalculateRank (myRankData.score);
			// An estimate of 1 to 5 is pushed down by five, e.g. 3 becomes 8, so only the list
			// search above yields a top-five rank.
			if (nRank <= 5) {
				nRank += 5;
			}
			return nRank;
		} 
		// With no filled range data, a random rank from 10000 to 19999 is returned, since the
		// upper bound of the integer Random.Range is exclusive.
		return UnityEngine.Random.Range (10000, 20000);
	}

	public int GetLevelStar(int nLevelId)
	{
		// Through GetMyRankData, reading stars creates an entry for the level if none existed.
		LeveRankBaseLocalData levedata = GetMyRankData (nLevelId);
		if(null != levedata)
		{
			return levedata.star;
		}
		return 0;
	}

	public int GetTotleLevelStar()
	{
		int nStar = 0;
		// Sums stars only over levels that already have an entry in the player's own data.
		foreach(int key in mDicMyLevelRankData.Keys)
		{
			nStar+=mDicMyLevelRankData[key].star;
		}
		return nStar;
	}

	/// <summary>
	/// 排序比较函数
	/// </summary>
	/// <param name="src"></param>
	/// <param name="dest"></param>
	private int CompareTo(LeveRankBaseLocalData src,LeveRankBaseLocalData dest)
	{
		// The arguments are swapped so Sort orders by descending score: scores 10 and 30 end up as
		// 30, 10.
		return dest.score.CompareTo(src.score);
	}

	/// <summary>
	/// 获取关卡排行榜
	/// </summary>
	/// <returns>The rank data.</returns>
	/// <param name="nLevelId">nLevelId.</param>
	public List<LeveRankBaseLocalData> GetRankedData(int nLevelId)
	{
		// Creates the player's entry for the level on first access, with score 0.
		LeveRankBaseLocalData myLocalData = GetMyRankData(nLevelId);
		if(null != myLocalData)
		{
			//更新信息
			List<LeveRankBaseLocalData> rankDatalist = GetLevelRankDataList(nLevelId);
			if(null == rankDatalist)
			{
				return null;
			}
			// The player's row is found by uid and refreshed with the stored best score and
			// current profile; if it is absent, a new row is appended.
			LeveRankBaseLocalData tRankData = rankDatalist.Find(data=>{return data.uid == myLocalData.uid;});
			if(null != tRankData)
			{
				tRankData.score = myLocalData.score;
				tRankData.icon = PlayerInfoDataMgr.g_Player_Icon;
				tRankData.name = PlayerInfoDataMgr.g_Player_name;
			}else{
				LeveRankBaseLocalData tData = new LeveRankBaseLocalData();
				tData.icon = PlayerInfoDataMgr.g_Player_Icon;
				tData.name = PlayerInfoDataMgr.g_Player_name;
				tData.uid = PlayerInfoDataMgr.g_Udid;
				tData.score = myLocalData.score;
				rankDatalist.Add(tData);
			}
			// Sorts the stored list in place, so the list in the dictionary stays ordered after
			// this call.
			rankDatalist.Sort(CompareTo);
			return rankDatalist;
		}
		return null;
	}

	public void UpdateMyRankData(int nLevelId,int score,int nStar)
	{
		if(null == mDicMyLevelRankData)
		{
			return;
		}
		LeveRankBaseLocalData rankLocalData = GetMyRankData(nLevelId);
		if(null != rankLocalData)
		{
			// Keeps the best values, comparing score and stars separately: a stored 500 stays 500
			// when 300 arrives.
			if(score > rankLocalData.score)
			{
				rankLocalData.score = score;
			}
			if(nStar > rankLocalData.star)
			{
				rankLocalData.star = nStar;
			}
		}
	}

	//获取关卡的排行数据
	public List<LeveRankBaseLocalData> GetLevelRankDataList(int nLevelId)
	{
		List<LeveRankBaseLocalData> rankDatalist = null;
		mDicLeveRankDatas.TryGetValue(nLevelId, out rankDatalist);
		return rankDatalist;
	}

	public bool IsNeedNetWorkData(int nLevelId)
	{
		List<LeveRankBaseLocalData> rankDatalist = null;
		mDicLeveRankDatas.TryGetValue(nLevelId, out rankDatalist);
		if(null != rankDatalist && rankDatalist.Count > 0)
		{
			// Only the first entry's flag is read; an empty list gives false.
			return rankDatalist[0].bPostMessage;
		}
		return false;
	}

	public float GetLevelRotateAngle(int nLevelId)
	{
		float fRotate = 0f;
		FubenConfigData data = null;
		LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId,out data);
		if(null != data)
		{
			fRotate = data.fLevelRotateAngle;
		}
		return fRotate;
	}

	#region Save Data
	/// <summary>
	/// 保存本地文件数据
	/// </summary>
	public Dictionary<string,object> SaveLevelRankRangeData()
	{
		Dictionary<string, object> dataAll=new Dictionary<string, object>();
		LevelRankRangeData range = null;
		foreach(int key in mDicLevelRangeData.Keys)
		{
			range=mDicLevelRangeData[key];
			// Keys become the level id as a string, which LevelRankRangeToDict turns back with
			// int.Parse.
			dataAll.Add(key.ToString(),range.ToDic());
		}
		return dataAll;
	}


	public Dictionary<string, object> SaveEndlessRankRangeData()
	{
		return mEndlessRankRangeData.ToDic();
	}

	/// <summary>
	/// 保存本地文件数据
	/// </summary>
	public Dictionary<string,object> SaveData()
	{
		Dictionary<string, object> dataAll=new Dictionary<string, object>();
		List<LeveRankBaseLocalData> list = null;
		List<object> listObj = null;
		foreach(int key in mDicLeveRankDatas.Keys)
		{
			listObj = new List<object>();
			list = mDicLeveRankDatas[key];
			for(int i=0,max=list.Count;i < max;i++)
			{
				listObj.Add(list[i].ToDict());
			}
			// Each level maps to a list of per-entry dictionaries, the shape ToDic reads back.
			dataAll.Add(key.ToString(),listObj);
		}
		return dataAll;
	}
	public Dictionary<string,object> SaveMyRankData()
	{
		Dictionary<string, object> dataAll = new Dictionary<string,object>();
		LeveRankBaseLocalData baseData = null;
		List<object> listObj = new List<object>();
		foreach(int key in mDicMyLevelRankData.Keys)
		{
			listObj.Clear();
			baseData = mDicMyLevelRankData[key];
			dataAll.Add(key.ToString(),baseData.ToDict());
		}
		return dataAll;
	}
	#endregion

/// <summary>
/// 从Dictionary中读取到对象的数据中
/// </summary>
/// <param name="dicData"></param>
public void ToDic(IDictionary<string,object> dicData)
{
	// Loaded lists replace what was in memory rather than merge with it.
	mDicLeveRankDatas.Clear();
	if(null != dicData && dicData.Count > 0)
	{
		// Evaluated once, so every entry of every level shares the same daily decision; the call
		// also updates NowSecond.
		bool bIsNeedPostMessage = IsCanPostMessage();//是否到了可以发送信息的时间
		List<LeveRankBaseLocalData> list = null;
		List<object> listObj = null;
		int key = 0;
		foreach(string tempkey in dicData.Keys)
		{
			list = new System.Collections.Generic.List<LeveRankBaseLocalData>();
			key=int.Parse(tempkey);
			// Each value must be a List<object> of dictionaries, and int.Parse requires numeric
			// keys.
			listObj = dicData[tempkey] as List<object>;
			for(int i=0,max =listObj.Count ;i<max ;i++)
			{
				LeveRankBaseLocalData temp = new LeveRankBaseLocalData(listObj[i] as Dictionary<string,object>);
				// When a day has passed the flag is forced on; otherwise the saved flag is kept.
				temp.bPostMessage = bIsNeedPostMessage?true:temp.bPostMessage;
				list.Add(temp);
			}
			mDicLeveRankDatas.Add(key,list);
		}

		// Adds configured levels that the save did not contain.
		compareWithLocalData();
	}else{
		//创建新的数据
		SaveConfigData();
	}
}
	/// <summary>
	/// 进行比较数据
	/// </summary>
	private void compareWithLocalData()
	{
		List<FakeLeveRankBaseData> fakeDatas = null;
		// The config is loaded before mLeveRankConfigData is read.
		LoadConfigMgr.Instance.LoadGameLeveRankConfig();
		Dictionary<int, GameLeveRankConfigData> allRankConfig = LoadConfigMgr.Instance.mLeveRankConfigData;
		if(null != allRankConfig && allRankConfig.Count > 0)
		{
			int i = 0;
			int max = 0;
			foreach(int key in allRankConfig.Keys)
			{
				//加载服务器配置
				//只是为新数据做的
				if(!mDicLeveRankDatas.ContainsKey(key))
				{
					fakeDatas = allRankConfig[key].mRankListDatas;
					max = fakeDatas.Count;
					List<LeveRankBaseLocalData> tList = new List<LeveRankBaseLocalData>();
					for(i =0;i< max;i++)
					{
						// Config entries are wrapped with true as the second argument, while
						// server entries in SetLeveRankData pass false.
						tList.Add(new LeveRankBaseLocalData(fakeDatas[i],true));
					}
					mDicLeveRankDatas.Add(key,tList);
				}
			}
		}
	}

	public void MyRankToDict(IDictionary<string,object> dicData)
	{
		// Clears first, so a null or empty input leaves no stored best scores.
		mDicMyLevelRankData.Clear();
		if( null != dicData && dicData.Count > 0)
		{
			int key = 0;
			foreach(string tempkey in dicData.Keys)
			{
				key=int.Parse(tempkey);
				LeveRankBaseLocalData temp = new LeveRankBaseLocalData(dicData[tempkey] as Dictionary<string,object>);
				mDicMyLevelRankData.Add(key,temp);
			}
		}
	}

	public void LevelRankRangeToDict(IDictionary<string, object> dicData)
	{
		mDicLevelRangeData.Clear();
		if (null != dicData && dicData.Count > 0)
		{
			int key = 0;
			foreach (string tempkey in dicData.Keys)
			{
				key = int.Parse(tempkey);
				LevelRankRangeData temp = new LevelRankRangeData(dicData[tempkey] as Dictionary<string, object>);
				mDicLevelRangeData.Add(key, temp);
			}
		}
	}
	
	public void EndlessRankRangeDataToDict(IDictionary<string, object> dicData)
	{
		// The input is cast to Dictionary, so any other IDictionary type hands null to the
		// constructor.
		mEndlessRankRangeData = new RankRangeData(dicData as Dictionary<string, object>);
	}

	public void UpdateRankRangeData(RankRangeData data)
	{
		// Stores the reference, so later changes to data show through GetRankRangeData.
		mEndlessRankRangeData = data;
	}

	public LevelRankRangeData GetLevelRankRangeData(int nLevelID)
	{
		LevelRankRangeData data = null;
		mDicLevelRangeData.TryGetValue(nLevelID, out data);
		return data;
	}

	public RankRangeData GetRankRangeData()
	{
		return mEndlessRankRangeData;
	}
	#endregion

	#region SaveConifgData
	//读取初始数据
	private void SaveConfigData()
	{
		LoadConfigMgr.Instance.LoadGameLeveRankConfig();

		Dictionary<int,GameLeveRankConfigData> allRankConfig = LoadConfigMgr.Instance.mLeveRankConfigData;

		List<FakeLeveRankBaseData> fakeDatas = null;
		foreach(int key in allRankConfig.Keys)
		{
			//配置数据和存储数据重合不处理
			//存在的数据不进行处理,不会有闯过关卡排行榜为空的情况，也就是刚进游戏，不会进到后台拉取
			if(mDicLeveRankDatas.ContainsKey(key))
			{
				continue;
			}
			fakeDatas = allRankConfig[key].mRankListDatas;
			int max = fakeDatas.Count;
			List<LeveRankBaseLocalData> tList = new List<LeveRankBaseLocalData>();
			for(int i = 0;i < max;i++)
			{
				tList.Add(new LeveRankBaseLocalData(fakeDatas[i],true));
			}
			mDicLeveRankDatas.Add(key,tList);
		}
	}
	#endregion

	public void SetLevelRankRangeData(int nLevelID, LevelRankRangeData data)
	{
		// Inserts or replaces the range data for the level.
		if (mDicLevelRangeData.ContainsKey(nLevelID))
			mDicLevelRangeData[nLevelID] = data;
		else
			mDicLevelRangeData.Add(nLevelID, data);
	}

	//设置竞赛排行数据
	public int SetLeveRankData(System.Collections.ArrayList arrListRanks)
	{
		if(arrListRanks.Count <= 0)
		{
			return 0;
		}
		int nLeveID = -1;
		// The level id comes from the first element, and every element is treated as belonging to
		// that level.
		LeveRandBaseData tData = arrListRanks[0] as LeveRandBaseData;
		nLeveID = tData.level;
		//取到我的排行数据
		LeveRankBaseLocalData myData = GetMyRankData(nLeveID);
		List<LeveRankBaseLocalData> listRank = null;
		if(!mDicLeveRankDatas.TryGetValue(nLeveID,out listRank))
		{
			listRank = new List<LeveRankBaseLocalData>();
			mDicLeveRankDatas.Add(nLeveID,listRank);
		}
		LeveRankBaseLocalData tLocData = null;
		for(int i=0,max=arrListRanks.Count;i<max;i++)
		{
			tData = arrListRanks[i] as LeveRandBaseData;
			if(string.IsNullOrEmpty(tData.icon))
			{
				// Icon pelrimex become sprite names: empty gives "Face1", "3" gives "Face3".
				tData.icon = "Face1";
			}else{
				tData.icon = "Face"+tData.icon;
			}
			// The player's own row updates the personal data instead of the list, and takes the
			// server score even when it is lower than the local best.
			if(myData.uid == tData.uid)
			{
				myData.name = tData.name;
				myData.icon = tData.icon;
				myData.score = tData.score;
			}else{
				// Other players are merged by uid: existing rows are refreshed, and new ones are
				// appended with false as the flag argument.
				tLocData = listRank.Find(data=>{return data.uid == tData.uid;});
				if(null != tLocData)
				{
					tLocData.icon = tData.icon;
					tLocData.name = tData.name;
					tLocData.score = tData.score;
				}else{
					listRank.Add(new LeveRankBaseLocalData(tData,false));
				}
			}
		}
		listRank.Sort(CompareTo);
		// Keeps the six highest scores; nine rows would lose the last three.
		if(listRank.Count > 6)
		{
			listRank.RemoveRange(6,listRank.Count - 6);
		}
		if(listRank.Count > 0)
		{
			// Clearing the first row's flag makes IsNeedNetWorkData return false for this level
			// until a later daily load sets it again.
			listRank[0].bPostMessage = false;
		}
		return nLeveID;
	}
}
