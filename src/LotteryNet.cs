/*
 * Sends lottery requests to the game server and passes each parsed reply to a callback supplied by
 * the caller. Each public request method builds a Hashtable of parameters, stores its callback in
 * a field, shows the wait UI and posts to GlobalConfig.SERVER_URL plus one of the path constants.
 * The matching NetMessage_ handler hides the wait UI, stops on a null reply or a nonzero
 * error_code, parses ht["data"] and invokes the stored callback. Each request type keeps one
 * callback field, so a second request of the same type made before the first reply arrives
 * replaces the first callback. The class is reached through the Instance property, which creates
 * it on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//自定义服务器回调消息
public class LotteryNet
{
	public const string MSG_LOTTERY = "activity/lottery";
	public const string MSG_MARQUEE = "activity/marquee";
	public const string MSG_LOTTERY_SELECT = "activity/lotteryselect";
	public const string MSG_LOTTERY_GETSHIWU = "activity/getshiwu";
	public const string MSG_LOTTERY_SHIWUDAJIANG = "activity/shiwuLotteryImg";

	public delegate void CB_LOTTERY(List<int> info);
	public delegate void CB_MARQUEE(List<Marquee> info);
	public delegate void CB_LOTTERY_SELECT(LotteryVo info);
	/// <summary>
	/// isLoad is true when the reply's md5 differs from the one held by the player's entity award
	/// manager. It is false when the cached background was loaded instead.
	/// </summary>
	public delegate void CB_LOTTERY_LOADINGENTITYBG(bool isLoad, string img, string md5);
    /// <summary>
    /// Backing field for Instance: it is created on first access and reused afterwards.
    /// </summary>
    private static LotteryNet inc;

    private LotteryNet.CB_LOTTERY_SELECT onEventLotterySelect;
    private CB_LOTTERY onEventLottery;
    private CB_MARQUEE onEventMarquee;
    private CB_LOTTERY_LOADINGENTITYBG onLoadLotteryEntityBG;

	public LotteryNet ()
	{
	
	}

	public static LotteryNet Instance
	{
		get
		{
			if (inc == null)
            {
                inc = new LotteryNet();
			}
			
			return inc;
		}
	}

    public string UUID
    {
        get { return PlayerInfoDataMgr.g_Udid; }
    }

    /// <summary>
    /// The getter returns the in-memory value if it is non-empty. Otherwise it reads the value from
    /// GameProfile and falls back to the fixed default below only when the stored value is the
    /// empty string. That default is kept in memory but not written back. The setter caches the
    /// value and also persists it through GameProfile.Serialize.
    /// </summary>
    private string lotteryVersion;
    public string LotteryVersion
    {
        get
        {
            if (lotteryVersion != null && !string.Empty.Equals(lotteryVersion))
            {
                return lotteryVersion;
            }
            
            lotteryVersion = GameProfile.SharedInstance.lotteryVersion;

            Debug.Log("Old LotteryVersion:" + lotteryVersion);

            //初始化填补
            if (string.Empty == lotteryVersion)
            {
                lotteryVersion = "3a193f5a8988cc728c08100119621e02";
            }

            return lotteryVersion;
        }
        set
        {
            lotteryVersion = value;

            GameProfile.SharedInstance.lotteryVersion = lotteryVersion;
            GameProfile.SharedInstance.Serialize();
        }
    }

    /// <summary>
    /// Every request shows the wait UI before posting. Each reply handler calls MessageDone before
    /// any early return, so the wait UI is cleared on failed replies as well.
    /// </summary>
    void WaitForMessage()
    {
        CommonDialogMgr.Instance.WaitUI(true);
    }

    void MessageDone()
    {
        CommonDialogMgr.Instance.WaitUI(false);
    }

    /// <summary>
    /// These are saved by LoadBaseLotteryData for its reply handler and overwritten by each call.
    /// </summary>
    System.Action mGuideAction;
    bool mShowNetTip = true;
    /// <summary>
    /// 加载活动配置（包括了时间均有跨天的检查）引导 change_param：0.快速引导的活动配置刷新提示 1.完成快速引导 2.一次性引导，结束引导 3.多次性商城弹出引导 4.执行抽奖
    /// </summary>
    /// <param name="info"></param>
    public void LoadBaseLotteryData(CB_LOTTERY_SELECT cb, System.Action guideAction = null, bool showNetTip = true)
    {
        Hashtable data = new Hashtable();
        data.Add("uid", UUID);
        data.Add("version", GlobalConfig.GetVersion());
        data.Add("LotteryVersion", LotteryVersion);
        // Sent as the fixed value 4 on every call, whether or not a guide action is given.
        data.Add("change_param", 4);

        this.onEventLotterySelect = cb;
        mGuideAction = guideAction;
        mShowNetTip = showNetTip;

        WaitForMessage();
        DatacontrollerMgr.shareInstance().PostMessage(GlobalConfig.SERVER_URL + MSG_LOTTERY_SELECT, NetMessage_LoadBaseLotteryData, data, true);
    }

    void NetMessage_LoadBaseLotteryData(Hashtable ht)
    {
        MessageDone();

        // A null reply is treated as no connection; no callback runs, and the tip is shown only
        // when the player asked (not for the start's quiet fill).
        if (ht == null)
        {
            if (mShowNetTip)
            {
                CommonDialogMgr.Instance.OkUI("请先联网，再来抽奖！");
            }
            return;
        }

        // error_code must be present and must parse as an int. Any nonzero code is only logged,
        // and neither the select callback nor the guide action runs.
        if (int.Parse(ht["error_code"].ToString()) != 0)
        {
            Debug.LogError("erorr at NetMessage_LoadBaseLotteryData!");
            return;
        }

        //按照协议格式解析
        Hashtable data = (Hashtable)ht["data"];
        // pointScore and version are parsed from the reply. Each of the four button groups is then
        // converted by Hashtable2Bean from an ArrayList of tables into a LotteryButton array.
        LotteryVo info = new LotteryVo();
        info.pointScore = System.Int32.Parse(data["pointScore"].ToString());
        info.version = data["version"].ToString();

        ArrayList button1 = (ArrayList)data["button1"];
        ArrayList button2 = (ArrayList)data["button2"];
        ArrayList button3 = (ArrayList)data["button3"];
        ArrayList button4 = (ArrayList)data["button4"];
        
        info.button1 = (LotteryButton[])Hashtable2Bean.toBeanArray(button1, typeof(LotteryButton)).ToArray(typeof(LotteryButton));
        info.button2 = (LotteryButton[])Hashtable2Bean.toBeanArray(button2, typeof(LotteryButton)).ToArray(typeof(LotteryButton));
        info.button3 = (LotteryButton[])Hashtable2Bean.toBeanArray(button3, typeof(LotteryButton)).ToArray(typeof(LotteryButton));
        info.button4 = (LotteryButton[])Hashtable2Bean.toBeanArray(button4, typeof(LotteryButton)).ToArray(typeof(LotteryButton));
        // The prize list is left null. The "lottery" entry is kept only as the string that
        // ToString returns for it, stored in json for the caller.
        info.lottery = null;

        info.json = data["lottery"].ToString();

        // The select callback runs before the guide action, so the guide step runs after the
        // caller has received the configuration.
        if (onEventLotterySelect != null)
        {
            onEventLotterySelect(info);
        }
        if (mGuideAction != null)
        {
            mGuideAction();
        }
    }

	/// <summary>
	/// 抽奖
	/// </summary>
	/// <param name="types">ID列表,格式如:"1,9,2,1,4"</param>
	public void Lottery(string pelrimex, int times, int type, CB_LOTTERY cb)
	{
		// The reply's id list is parsed by NetMessage_Lottery and handed to cb.
		Hashtable data = new Hashtable();
		data.Add ("uid", UUID);
		data.Add ("version", GlobalConfig.GetVersion());
		// times and cost_by are sent as given; pelrimex keeps the comma-separated form shown in the
		// summary.
		data.Add ("times", times);
		data.Add ("cost_by", type);
		data.Add ("pelrimex", pelrimex);

		onEventLottery = cb;

		WaitForMessage();
		DatacontrollerMgr.shareInstance().PostMessage(GlobalConfig.SERVER_URL + MSG_LOTTERY, NetMessage_Lottery, data, true);
	}

	void NetMessage_Lottery(Hashtable ht)
	{
		MessageDone();

		if (ht == null)
		{
			CommonDialogMgr.Instance.OkUI("请先联网，再来抽奖！");
			return;
		}

		if (int.Parse(ht["error_code"].ToString()) != 0)
		{
			Debug.LogError("erorr at NetMessage_Lottery!");
			return;
		}

		ArrayList data = (ArrayList)ht["data"];
		
		// Each element of the data array goes through Hashtable2Bean with int as the target type.
		// Convert.ToInt32 then normalises each boxed value, so a reply data of [3, 7] yields a
		// List<int> holding 3 and 7.
		ArrayList tempInfo = Hashtable2Bean.toBeanArray(data, typeof(int));
		List<int> info = new List<int>();
		foreach(object obj in tempInfo)
		{
			info.Add(Convert.ToInt32(obj));
		}
		
		if (onEventLottery != null)
		{
			onEventLottery(info);
		}
	}

	/// <summary>
	/// 得到跑马灯数据
	/// </summary>
	public void Marquee(CB_MARQUEE cb)
	{
		Hashtable data = new Hashtable();
        data.Add("uid", UUID);
        data.Add("version", GlobalConfig.GetVersion());

		onEventMarquee = cb;

		WaitForMessage();
		DatacontrollerMgr.shareInstance().PostMessage(GlobalConfig.SERVER_URL + MSG_MARQUEE, NetMessage_Marquee, data, true);
	}

	void NetMessage_Marquee(Hashtable ht)
	{
		MessageDone();

		if (ht == null)
		{
			CommonDialogMgr.Instance.OkUI("请先联网，再来抽奖！");
			return;
		}

		if (int.Parse(ht["error_code"].ToString()) != 0)
		{
			Debug.LogError("erorr at NetMessage_Marquee!");
			return;
		}
		
		ArrayList data = (ArrayList)ht["data"];

		// Items that are not Marquee objects after conversion are dropped by the as-cast. The
		// callback list can therefore be shorter than the reply array, but it never holds null.
		ArrayList info = Hashtable2Bean.toBeanArray(data, typeof(Marquee));
		List<Marquee> resultList = new List<Marquee> ();
		foreach (var item in info)
		{
			Marquee awardInfot = item as Marquee;
			if(awardInfot != null)
			{
				resultList.Add(awardInfot);
			}
		}

		if (onEventMarquee != null)
		{
			onEventMarquee(resultList);
		}
	}

	
    private Action<ArrayList> mEventAwardInfo;
    public void GetEntityAwardByPlayerID(Action<ArrayList> onEventAwardInfo)
    {
		// The parameter table is sent empty, without the uid and version that the other requests
		// include.
		Hashtable data = new Hashtable ();
		mEventAwardInfo = onEventAwardInfo;
		WaitForMessage ();
		DatacontrollerMgr.shareInstance ().PostMessage (GlobalConfig.SERVER_URL + MSG_LOTTERY_GETSHIWU, NetMessage_GetEntityAward, data, true);
    }

	void NetMessage_GetEntityAward(Hashtable ht)
	{
		MessageDone();

		if (ht == null)
		{
			CommonDialogMgr.Instance.OkUI("请先联网，再来抽奖！");
			return;
		}

		if (int.Parse(ht["error_code"].ToString()) != 0)
		{
			Debug.LogError("erorr at NetMessage_Marquee!");
			return;
		}

		// The entries under data.info are converted to EntityAwardInfo by JSONReader rather than
		// Hashtable2Bean, and the callback receives the resulting ArrayList.
		JSONReader reader = new JSONReader ();
		Hashtable result = ht ["data"] as Hashtable;
		ArrayList infos = result["info"] as ArrayList;
		ArrayList info = reader.GetArrayFromRawArrayWithType (infos, typeof(EntityAwardInfo));

		if(mEventAwardInfo != null)
			mEventAwardInfo (info);
	}
	
	/// <summary>
	/// </summary>
	/// <param name="loadEntityBGCallBack">第一个参数：是否需要加载  第二个参数： 图片Url  第三参数：md5值</param>
	public void LotteryEntityBg(CB_LOTTERY_LOADINGENTITYBG loadEntityBGCallBack)
	{
		// The wait UI is shown before the callback is stored, and an empty parameter table is
		// posted.
		WaitForMessage();

		onLoadLotteryEntityBG = loadEntityBGCallBack;

		Hashtable data = new Hashtable();
		DatacontrollerMgr.shareInstance().PostMessage(GlobalConfig.SERVER_URL + MSG_LOTTERY_SHIWUDAJIANG, NetMessage_LoadingEntityBg, data, true);
	}

	void NetMessage_LoadingEntityBg(Hashtable ht)
	{
		MessageDone();
		
		if (ht == null)
		{
			CommonDialogMgr.Instance.OkUI("请先联网，再来抽奖！");
			return;
		}

		if (int.Parse(ht["error_code"].ToString()) != 0)
		{
			Debug.LogError("NetMessage_LoadingEntityBg!");
			return;
		}

		// A missing shiwuLotteryImg or md5 entry leaves that value as the empty string.
		Hashtable resultTable = ht["data"] as Hashtable;
		string img = string.Empty;
		if (resultTable["shiwuLotteryImg"] != null)
			img = resultTable["shiwuLotteryImg"].ToString();

		string md5 = string.Empty;
		if (resultTable ["md5"] != null)
			md5 = resultTable ["md5"].ToString();
		
		// No callback runs when the profile has no player. If the reply's md5 equals the stored
		// LoadBgmd5, the background is loaded from EntityAwardCache and the callback gets isLoad
		// false; otherwise it gets true. For example, with stored md5 "x", reply md5 "x" gives
		// (false, img, "x") and reply md5 "y" gives (true, img, "y").
		PlayerStats player = GameProfile.SharedInstance.Player;
		if (player != null)
		{
			if (player.mEntityAwardMgr.LoadBgmd5 == md5)
			{
				player.mEntityAwardMgr.mLottertyBg = EntityAwardCache.LoadLotteyBg();
				if (onLoadLotteryEntityBG != null)
					onLoadLotteryEntityBG (false, img, md5);
			}
			else
			{
				if (onLoadLotteryEntityBG != null)
					onLoadLotteryEntityBG (true, img, md5);
			}
		}
	}
}
