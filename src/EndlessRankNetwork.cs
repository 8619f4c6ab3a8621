/*
 * Talks to the rank server for the endless-score and drop-collection leaderboards and for the drop
 * event's settings and prize ranges. Each Req/Update method builds a Hashtable request and posts
 * it through the net field. The reply comes back later in a matching handler. That handler parses
 * it, writes results into this singleton's public fields, RankRangeAwardMgr, the TrackPiece and
 * GlobalConfig statics and GameProfile, then runs the callback the request stored. Each kind of
 * request keeps only one callback field, so a newer request replaces the callback of one still
 * waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class EndlessRankNetwork : ISingleton<EndlessRankNetwork>
{
	/// <summary>
	/// Every request in this class goes through this one connection to GlobalConfig.SERVER_URL;
	/// replies arrive as Hashtables or as null, and the handlers treat null as having no network
	/// reply.
	/// </summary>
	private IMyNetwork net=new RealNetwork(GlobalConfig.SERVER_URL);
	public const string MSG_REQ_ENDLESS_RANK_DATA="user/endlessRankByScore";
	public const string MSG_REQ_DROP_RANK_DATA="user/rankByDrop";
    public const string MSG_UPDATE_ENDLESS_RANK_DATA="user/updateEndlessScore";
    public const string MSG_UPDATE_DROP_RANK_DATA="user/updateRankDrop";
    public const string MSG_GET_DROP_CONFIG="user/dropConfig";
    public const string MSG_ENDLESS_RANK_RANGE="score/endlessScoreInterval";
    public const string MSG_TOP_ENDLESS_RANK="score/topUserRank";

	//----奖励节日需求
	public const string MSG_DROP_RANK_AWARD_RANGE = "user/dropAwardConfig";


	public delegate void CBENDLESSDATARETURN(List<EndlessRankData> rankList);
	private CBENDLESSDATARETURN onReceiveEndlessRank;

	public delegate void CBREQMYRANK(int myRank);
	private CBREQMYRANK onReceiveMyNetworkRank;

	/// <summary>
	/// Fallback callback that receives the player's final score from the level result screen
	/// whenever the server rank is not used.
	/// </summary>
	public delegate void CACULATELOCALRANK(int finalScore);
	private CACULATELOCALRANK onLocalCacRank;

	CBENDLESSDATARETURN onReceiveDropRank; 
	/// <summary>
	/// Callers set this when the player opened the rank window; ReqResult shows the network error
	/// dialog for a null reply only while it is true, and the two list handlers reset it on
	/// success.
	/// </summary>
	public static bool bIsClickOpenRankUI=false;

    /// <summary>
    /// These fields are filled by the reply handlers: MyRankData and rankDataList from the endless
    /// list, MyDropRankData and dropRankDataList from the drop list, dropServerConfig from the drop
    /// config, and refreshTime and serverTime from the endless list reply's flush and server_time
    /// values.
    /// </summary>
    public EndlessRankData MyRankData;
    public EndlessRankData MyDropRankData;
    public List<EndlessRankData> rankDataList;
	public List<EndlessRankData> dropRankDataList;
    public DropRankServerConfigData dropServerConfig;
    public uint refreshTime;
    public uint serverTime;
	public int MyNetRank;

	/// <summary>
	/// //一、后台配置接口
	/// </summary>
	public void ReqDropRankAwardConfig()
	{
        Hashtable config = new Hashtable();

        // The award-config request carries no parameters; DropRankAwardConfigReturn handles the
        // reply.
        net.PostMessage(MSG_DROP_RANK_AWARD_RANGE, DropRankAwardConfigReturn, config);
	}

	/// <summary>
	/// Rebuilds the drop award ranges in RankRangeAwardMgr from the reply's data.prize list; a null
	/// reply or a nonzero error_code leaves the existing ranges untouched.
	/// </summary>
	private void DropRankAwardConfigReturn(Hashtable ht)
	{
		if (ht == null)
		{
			return;
		}
		int errorCode = int.Parse(ht["error_code"].ToString());
		if (errorCode == 0)//请求成功-处理活动数据
		{
            Hashtable table = (Hashtable)ht["data"];
            ArrayList rankAwardlist = (ArrayList)table["prize"];
            string strEnddate = table["end_date"].ToString();

            uint uServerTime = uint.Parse(ht["server_time"].ToString());
            uint uEndDate = uint.Parse(strEnddate);

            // Once server_time has reached end_date the event is over, so the cached prize images
            // are deleted. The return comes before ClearRangeAwardData, so the previous range list
            // stays as it was.
            if (uServerTime >= uEndDate)
            {
                Debug.LogError("delete ================= image");
                RankRangeAwardMgr.s_Instance.deleteLoaclImageCache();

                return;
            }
            
			int nLen = rankAwardlist.Count;

			// Clearing first means the manager holds only this reply's ranges, in the order the
			// server lists them; GetLastRankRangeAward depends on that order.
			RankRangeAwardMgr.s_Instance.ClearRangeAwardData();

			for (int i = 0; i < nLen; i++)
			{
				Hashtable awardTable = rankAwardlist[i] as Hashtable;

				// Entries without a range are skipped. An entry with a range but no prize_info is
				// still added, with its prize arrays left null.
				if (awardTable.Contains("range") && awardTable["range"] != null)
				{
					string strRange = awardTable["range"].ToString();
					ArrayList itemArray = null;

					RankRangeAwardData curAwardData = new RankRangeAwardData();
                    curAwardData.strRange = strRange;

					if (awardTable.Contains("prize_info") && awardTable["prize_info"] != null)
					{
						itemArray = awardTable["prize_info"] as ArrayList;
						int nItemCount = itemArray.Count;
						// Sizes all the parallel arrays to the prize count, so index j below fills
						// the same slot in each of them.
						curAwardData.InitArray(nItemCount);

						for (int j = 0; j < nItemCount; j++)
						{
							Hashtable itemHt = itemArray[j] as Hashtable;

                            string strName = itemHt["name"].ToString();
                            int nId = int.Parse(itemHt["id"].ToString());
							int nNumber = int.Parse(itemHt["num"].ToString());
                            string url = itemHt["img"].ToString();

                            curAwardData.strNames[j] = strName;
                            curAwardData.nAwardPelrimex[j] = nId;
							curAwardData.nNumber[j] = nNumber;
                            curAwardData.strImagURLs[j] = url;

						}
					}

					RankRangeAwardMgr.s_Instance.AddRangeAwardData(curAwardData);

				}
			}

            // end_date is kept as the seconds string that RankRangeAwardMgr.GetTime converts;
            // Warmup then loads or downloads every prize image.
            RankRangeAwardMgr.s_Instance.timeStamp = strEnddate;

            RankRangeAwardMgr.s_Instance.Warmup();
		}
	}


    public void ReqMyEndlessRank(CBREQMYRANK netcb,CACULATELOCALRANK localcb)
    {
        // The two callbacks are stored for myRankReturn, which decides whether the server rank or
        // the local fallback is used.
        Hashtable request = new Hashtable();
		onReceiveMyNetworkRank = netcb;
		onLocalCacRank = localcb;
		net.PostMessage(MSG_TOP_ENDLESS_RANK,myRankReturn,request);
    }

	void myRankReturn(Hashtable ht)
    {
		// The score is read before the null check so the local fallback still gets it when there
		// is no network reply.
		int finalScore = LevelResultUIMgr.Instance.mLevelResultUI.toatalScore;
        if (ht == null)
        {
			if (onLocalCacRank != null)
				onLocalCacRank(finalScore);
            return;
        }
        int errorCode = int.Parse(ht["error_code"].ToString());

        if (errorCode == 0)
        {
			Hashtable data = (Hashtable)ht["data"];
			MyNetRank = int.Parse(data["rank"].ToString());

			// Only ranks 1 to 50 count as server ranks. Rank 0, ranks above 50, or a missing
			// network callback fall back to the local callback. A nonzero error_code calls neither
			// callback.
			if(onReceiveMyNetworkRank!=null&&MyNetRank > 0 && MyNetRank <= 50)
				onReceiveMyNetworkRank(MyNetRank);
			else if (onLocalCacRank != null)
				onLocalCacRank(finalScore);
        }
    }

    public void ReqEndlessRankRangeConfig()
    {
        Hashtable request = new Hashtable();
        net.PostMessage(MSG_ENDLESS_RANK_RANGE, endlessRankRangeReturn, request);
    }

    /// <summary>
    /// On success the range table is parsed from DatacontrollerMgr's netJsonCache string rather
    /// than from ht. It is then stored in the level manager and saved. g_First_Req_Rank_Range_Info
    /// is cleared only when that string is non-empty and parses to data.
    /// </summary>
    void endlessRankRangeReturn(Hashtable ht)
    {
        if (ht == null)
        {
            return;
        }

        int errorCode = int.Parse(ht["error_code"].ToString());
        if (errorCode == 0)
        {
            string test = DatacontrollerMgr.shareInstance().netJsonCache;
            if (!string.IsNullOrEmpty(test))
            {
                RankRangeData data = AnalyzeNetJsonData(test);
                if (data != null)
                {
                    GameProfile.SharedInstance.Player.mGameLeveMgr.UpdateRankRangeData(data);
                    GlobalConfig.g_First_Req_Rank_Range_Info = false;
                    GameProfile.SharedInstance.SerializeGameLeveRank();
                }
            }
        }
    }

    /// <summary>
    /// Parses text like {"data":{"0-100":5,"101-200":3}} by hand. It keeps what lies between the
    /// last '{' and the first '}', turns quotes into spaces, splits on commas, then splits each
    /// pair on ':' and '-'. That example yields StartScore 0,101, EndScore 100,200 and PeopleCount
    /// 5,3 in server order. The input must hold one innermost object whose keys are start-end
    /// integer pairs and whose values are integers.
    /// </summary>
    public static RankRangeData AnalyzeNetJsonData(string origStr)
    {
        RankRangeData data = new RankRangeData();
        int iStartCount = 0;
        int iEndCount = 0;
        string strContent = origStr;
        iStartCount = origStr.LastIndexOf('{');
        iEndCount = origStr.IndexOf('}');
        strContent = origStr.Substring(iStartCount + 1, iEndCount - iStartCount - 1);

        string newContent = strContent.Replace('"', ' ');
        string[] strParitys = newContent.Split(',');

        for (int i = 0; i < strParitys.Length; i++)
        {
            string[] strRange = strParitys[i].Split(':');

            string[] scoreRange = strRange[0].Split('-');
            int startScore = int.Parse(scoreRange[0].Trim());
            int endScore = int.Parse(scoreRange[1].Trim());
            int pCount = int.Parse(strRange[1].Trim());

            data.PeopleCount.Add(pCount);
            data.StartScore.Add(startScore);
            data.EndScore.Add(endScore);
        }

        return data;
    }

    public void ReqDropServerConfig()
    {
		int platformID = GlobalConfig.PlatformID;
        String channelID = PlayerInfoDataMgr.g_ChannelId;
        Hashtable request = new Hashtable();
        request.Add("plat_id",platformID);
        request.Add("channel_id", channelID);
        net.PostMessage(MSG_GET_DROP_CONFIG, serverConfigReturn, request);
    }

	/// <summary>
	/// Applies the drop event config to the global switches; a null reply turns the drop feature
	/// off through ClearDropCache. golden_num_switch and drop_switch are parsed before error_code
	/// is checked, so every reply, including a 501, has to carry them.
	/// </summary>
	void serverConfigReturn(Hashtable ht)
	{
		if (ht == null)
		{
			Debug.LogError("请联网获取掉落配置数据");
			ClearDropCache();
			return;
		}
		JSONReader reader = new JSONReader();
        UIEndlessRunShootDownWndMgr.GOLD_LABEL_OUTPUT_TYPE = int.Parse(ht["golden_num_switch"].ToString());
        RankRangeAwardMgr.s_Instance.isOpenDouble = int.Parse(ht["golden_num_switch"].ToString());
		// This value is replaced a few lines below by the deserialized
		// dropServerConfig.drop_switch, which is the value that remains.
		GlobalConfig.g_DropEnable = int.Parse(ht["drop_switch"].ToString());

		ArrayList controlArray = ht["control_pos"] as ArrayList;
		reader.GetArrayFromRawArrayWithType(controlArray, typeof(DropRankRoleData));
		object config = reader.GetObjectFromHashtableWithType(ht, typeof(DropRankServerConfigData));
		dropServerConfig = config as DropRankServerConfigData;

        GlobalConfig.g_DropEnable = dropServerConfig.drop_switch;

		int errorCode = int.Parse (ht ["error_code"].ToString ());

        // The home UI switches to endless mode and runs its rank-button handler before the 501
        // check, so this also happens when the event is reported missing.
        if (GlobalConfig.g_DropEnable == 1)
        {
            HomeUIMgr.Instance.onCharacterSelect(GlobalConfig.INFINITY_MODE);
            HomeUIMgr.Instance.OnClickRankBtnInEndlessRunModel();
        }

		// Code 501 means there is no event. The drop feature is turned off and the new
		// golden-number switch is reset, and the interval, reward and flip-book settings below are
		// skipped.
		if (errorCode == 501) {	//活动不存在
            ClearDropCache();
            UIEndlessRunShootDownWndMgr.g_new_golden_num_switch = 0;
			return;
		}

		// A present drop_interval enables drops on both endless and level tracks.
		// main_drop_interval is then read for the level side, so the server must send both
		// together.
		if (dropServerConfig.drop_interval != null) {
			TrackPiece.ENDLESS_SWITCH = true;
			TrackPiece.LEVEL_SWITCH = true;
		} else {
			TrackPiece.ENDLESS_SWITCH = false;
			TrackPiece.LEVEL_SWITCH = false;
		}

		if (TrackPiece.ENDLESS_SWITCH) {
			TrackPiece.ENDLESS_DROP_INTERVAL = dropServerConfig.drop_interval.interval;
			TrackPiece.ENDLESS_DROP_PRO = dropServerConfig.drop_interval.pro;

            TrackPiece.LEVEL_DROP_INTERVAL = dropServerConfig.main_drop_interval.interval;
            TrackPiece.LEVEL_DROP_PRO = dropServerConfig.main_drop_interval.pro;
		}

        TrackPiece.ENDLESS_PASS_REWARD_INTERVAL = dropServerConfig.up_interval;
        TrackPiece.ENDLESS_PASS_REWARD_MIN_AMOUNT = dropServerConfig.up_min_num;
        TrackPiece.ENDLESS_PASS_REWARD_MAX_AMOUNT = dropServerConfig.up_max_num;

        GlobalConfig.g_showOn = dropServerConfig.jump_complete;
        GlobalConfig.g_showOndropSwitch = dropServerConfig.jump_amount;

		// With no description entries the stored flip-book data is reset to an empty FlipBookData;
		// otherwise only the first entry is deserialized. Both paths save the profile.
		if (!(ht["description"] is ArrayList) || (ht["description"] as ArrayList).Count == 0)
		{
            GameProfile.SharedInstance.mlocalDropBookData = new FlipBookData();
			GameProfile.SharedInstance.Serialize();
		}
		else
		{
            UIEndlessRunShootDownWndMgr.g_new_golden_num_switch = int.Parse(ht["golden_num_switch"].ToString());
			ArrayList descInfoArray = (ht["description"] as ArrayList);
			object flipBook = reader.GetObjectFromHashtableWithType(descInfoArray[0] as Hashtable, typeof(FlipBookData));
            GameProfile.SharedInstance.mlocalDropBookData = flipBook as FlipBookData;
			GameProfile.SharedInstance.Serialize();
		}

        if (dropServerConfig != null)
        {
            // Other listeners are told the drop config has been applied.
            MessageCenter.Instance().Publish(MessageCenter.ID.PlayEndlessDropRankSucessNotifyOther);
        }
	}

    /// <summary>
    /// Turns the drop feature off locally: passes false to the character-select rank button state
    /// and zeroes both max R counts and both track switches.
    /// </summary>
    void ClearDropCache()
	{
        WndCharacterSelectUIMgr.Instance.UpdateRankBtnState(false);
        TrackPiece.LEVEL_MAX_R_COUNT = 0;
		TrackPiece.ENDLESS_MAX_R_COUNT = 0;

        TrackPiece.ENDLESS_SWITCH = false;
        TrackPiece.LEVEL_SWITCH = false;
	}

	/// <summary>
	/// 无尽和掉落
	/// </summary>
	public void ReqEndlessRank(CBENDLESSDATARETURN cb)
	{
		// Stores cb for EndlessRankNetworkReturn and posts the list request for this uid, with
		// endlessScore 0 and need_theme 1.
		int platformID = GlobalConfig.PlatformID;
		String udid = PlayerInfoDataMgr.g_Udid;
		String channelID = PlayerInfoDataMgr.g_ChannelId;
		String name = PlayerInfoDataMgr.g_Player_name;

        Hashtable request = new Hashtable ();
        request.Add("plat_id",platformID);
		request.Add("channel_id",channelID);
        request.Add("uid",udid);
        request.Add("endlessScore", 0);
        request.Add("need_theme", 1);
        onReceiveEndlessRank = cb;

        // The wait dialog is skipped while g_First_Req_Rank_Info is still set, and only a
        // successful reply clears that flag; ReqResult hides the dialog on every reply anyway.
        if(!GlobalConfig.g_First_Req_Rank_Info)
		    WaitForMessage();
			
        net.PostMessage(MSG_REQ_ENDLESS_RANK_DATA,EndlessRankNetworkReturn,request);
	}

    /// <summary>
    /// Uploads a high score with the role id, player name, the caller's details string and the
    /// current theme. The reply is only logged or shown as a dialog by updateDataReturn; nothing is
    /// stored.
    /// </summary>
    public void UpdateEndlessRankData(int highScore, String roleid, String details)
	{
		int platformID = GlobalConfig.PlatformID;
		String channelID = PlayerInfoDataMgr.g_ChannelId;
		String udid = PlayerInfoDataMgr.g_Udid;
		String name = PlayerInfoDataMgr.g_Player_name;

        Hashtable request = new Hashtable();
		request.Add("plat_id",platformID);
		request.Add("channel_id",channelID);
        request.Add("uid",udid);
		request.Add("endlessScore",highScore);
        request.Add("roleid", roleid);
		request.Add("name",name);
        request.Add("details", details);
        request.Add("theme_id", CharacterThemeData.Instance.currentThemeId);

        net.PostMessage(MSG_UPDATE_ENDLESS_RANK_DATA,updateEndlessDropReturn,request);
	}
    public void ReqDropRank(CBENDLESSDATARETURN cb)
    {
        int platformID = GlobalConfig.PlatformID;
        String udid = PlayerInfoDataMgr.g_Udid;
        String channelID = PlayerInfoDataMgr.g_ChannelId;

        Hashtable request = new Hashtable();
        request.Add("plat_id", platformID);
        request.Add("channel_id", channelID);
        request.Add("uid", udid);
        request.Add("need_theme",1);
        onReceiveDropRank = cb;
        // Unlike the endless list request, this one always shows the wait dialog.
        WaitForMessage();
        net.PostMessage(MSG_REQ_DROP_RANK_DATA, DropRankNetworkReturn, request);
    }

    public void UpdateDropRankData()
    {
        // Uploads GamePlayer's RDropCount. The role sent is the profile's EndlessHighestCharId,
        // which EndlessRankNetworkReturn updates from the server.
        int platformID = GlobalConfig.PlatformID;
        String channelID = PlayerInfoDataMgr.g_ChannelId;
        String udid = PlayerInfoDataMgr.g_Udid;
        string roleid = GameProfile.SharedInstance.EndlessHighestCharId.ToString();
        String name = PlayerInfoDataMgr.g_Player_name;

        Hashtable request = new Hashtable();
        request.Add("plat_id", platformID);
        request.Add("channel_id", channelID);
        request.Add("uid", udid);
        request.Add("drops", GamePlayer.SharedInstance.RDropCount);
        request.Add("roleid", roleid);
        request.Add("name", name);
        request.Add("theme_id", CharacterThemeData.Instance.currentThemeId);

        net.PostMessage(MSG_UPDATE_DROP_RANK_DATA, updateDropRankReturn, request);
    }

	/// <summary>
	/// On failure MyRankData is cleared and the callback receives null, but only when a callback is
	/// set. On success the list is rebuilt in place, so holders of rankDataList see the new rows.
	/// Items that do not deserialize to EndlessRankData are dropped.
	/// </summary>
	void EndlessRankNetworkReturn(Hashtable ht)
	{
        if (!ReqResult(ht))
        {
            if (onReceiveEndlessRank != null)
            {
                MyRankData = null;
                onReceiveEndlessRank(null);
            }
            return;
        }
		bIsClickOpenRankUI = false;
        JSONReader reader = new JSONReader();
        Hashtable table = (Hashtable)ht["data"];
        ArrayList arrary = null;
        if (table.ContainsKey("list") && table["list"].ToString() != String.Empty)
        {           
            arrary = reader.GetArrayFromRawArrayWithType((ArrayList)table["list"], typeof(EndlessRankData));
        }
        if (rankDataList == null)
            rankDataList = new List<EndlessRankData>();
        else
            rankDataList.Clear();

        if (arrary != null)
        {
            foreach (var item in arrary)
            {
                EndlessRankData  endlessData = item as EndlessRankData;
                if(endlessData!=null)
                    rankDataList.Add(endlessData);
            }
        }
        // Resetting first makes a reply without a user entry leave MyRankData null instead of
        // stale.
        MyRankData = null;
        if (table.ContainsKey("user") && table["user"].ToString() != String.Empty)
        {           
            MyRankData = reader.GetObjectFromHashtableWithType((Hashtable)table["user"], typeof(EndlessRankData)) as EndlessRankData;
        }

        refreshTime = uint.Parse(table["flush"].ToString());
        serverTime = uint.Parse(ht["server_time"].ToString());

        // Rank 0 and roleid "0" are treated as absent, so the stored profile values are kept in
        // those cases.
        if (MyRankData != null && MyRankData.rank != 0)
        {
            GameProfile.SharedInstance.MyEndlessRank = MyRankData.rank;
        }

        if (MyRankData != null && MyRankData.roleid != null && MyRankData.roleid != "0")
        {
            GameProfile.SharedInstance.EndlessHighestCharId = int.Parse(MyRankData.roleid); 
        }
		// From now on the endless list request shows the wait dialog (see ReqEndlessRank).
		GlobalConfig.g_First_Req_Rank_Info = false;

        if (onReceiveEndlessRank != null)
            onReceiveEndlessRank(rankDataList);
		WndCharacterSelectUIMgr.Instance.UpdateEndlessRankUI (null);

        GameProfile.SharedInstance.Serialize();
	}

    /// <summary>
    /// Follows the same flow as EndlessRankNetworkReturn, but list entries are read field by field.
    /// Each entry must therefore carry drops, name, rank, roleid and themeid, and non-table items
    /// are skipped. Unlike the endless handler, it updates no profile rank fields.
    /// </summary>
    void DropRankNetworkReturn(Hashtable ht)
    {
        if (!ReqResult(ht))
        {
            if (onReceiveDropRank != null)
            {
				MyDropRankData = null;
                onReceiveDropRank(null);
            }
            return;
        }
		bIsClickOpenRankUI = false;
        JSONReader reader = new JSONReader();
        Hashtable table = (Hashtable)ht["data"];
        ArrayList arrary = null;
        if (table.ContainsKey("list") && table["list"].ToString() != String.Empty)
        {
            arrary = (table["list"])as ArrayList;
        }
        if (dropRankDataList == null)
            dropRankDataList = new List<EndlessRankData>();
        else
            dropRankDataList.Clear();

        if (arrary != null)
        {
            foreach (var item in arrary)
            {
                EndlessRankData data = new EndlessRankData();
                Hashtable dic = item as Hashtable;

                if (dic != null)
                {
                    data.drops = int.Parse(dic["drops"].ToString());
                    data.name = dic["name"].ToString();
                    data.rank = int.Parse(dic["rank"].ToString());
                    data.roleid = dic["roleid"].ToString();
                    data.themeid = int.Parse(dic["themeid"].ToString());
                    dropRankDataList.Add(data);
                }
            }
        }
        MyDropRankData = null;
		if (table.ContainsKey ("user") && table ["user"].ToString () != String.Empty) {
			MyDropRankData = reader.GetObjectFromHashtableWithType((Hashtable)table["user"], typeof(EndlessRankData)) as EndlessRankData;
		}

        if (onReceiveDropRank != null)
            onReceiveDropRank(dropRankDataList);

        GameProfile.SharedInstance.Serialize();
    }

	void updateEndlessDropReturn(Hashtable ht)
	{
		updateDataReturn (ht, 1);
	}
	
	void updateDropRankReturn(Hashtable ht)
	{
		updateDataReturn (ht, 2);
	}
	
	/// <summary>
	/// state 1 is the endless score upload and 2 is the drop upload; it only picks the label used
	/// in the log text. Error 20015 shows a dialog saying the run's data is abnormal and its score
	/// void; other nonzero codes are only logged.
	/// </summary>
	void updateDataReturn(Hashtable ht, int state)
	{
		string rankMode = string.Empty;
		switch (state) {
		case 1:
			rankMode = "无尽最高分排行";
			break;
		case 2:
			rankMode = "掉落排行";
			break;
		default:
			break;
		}

		if (ht == null)
		{
			Debug.LogError("上传" + rankMode + "失败，未连接网络！");
			return;
		}

		int errorCode = int.Parse(ht["error_code"].ToString());

		if (errorCode == 0)
		{
		}
		else if (errorCode == 20015)
		{
			CommonDialogMgr.Instance.OkUI("您的数据异常，本局得分无效！",0);
		}
		else
		{
			Debug.LogError("上传" + rankMode + "数据失败，error code == " + errorCode);
		}
	}
	
    void WaitForMessage()
    {
        CommonDialogMgr.Instance.WaitUI(true);
    }

    void MessageDone()
    {
        CommonDialogMgr.Instance.WaitUI(false);
    }

    /// <summary>
    /// Shared success test for the two list replies. The wait dialog is hidden first so it closes
    /// on every outcome. Codes 0 and 500 both count as success. A null reply shows the error dialog
    /// only when bIsClickOpenRankUI is set, while any other code always shows it and logs the code.
    /// </summary>
    bool ReqResult(Hashtable ht)
    {
        MessageDone();

        if (ht == null)
        {
			if (bIsClickOpenRankUI) {
				CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！",0);
			}
			bIsClickOpenRankUI = false;
            return false;
        }

        int errorCode = int.Parse(ht["error_code"].ToString());

        if (errorCode == 0)
        {
			return true;
        }
		else if (errorCode == 500)
		{
			return true;
		}
        else
        {
            CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！",0);
            Debug.LogError("erorr at rankSystem with error code is " + ht["error_code"]);
            return false;
        }
    }
}
