/*
 * Holds build-wide settings. The edition (base or goddess) selects the Umeng app key and fixes
 * several flags, fixed level ids mark the guide levels, and channel flags come from a
 * comma-separated config string fetched from SkyNet on first access. The IsMM, IsDirectlyShowShop,
 * confirm-box and unlock getters call InitializeGameGlobalConfig, which parses that string once;
 * while the string is empty, it is fetched again on each later call. IsShow01 caches a SIM-card
 * check the first time it reaches it.
 */
using UnityEngine;

public class GlobalConfig 
{	
	// 区分基地版和女神版
    public static NvShenType currentNvShenType = NvShenType.YiDongJiDe;
	public enum XiaoBaoType
	{
		jiaQiangBan = 1,	// 基地版
		nvShenBan = 2,		// 女神版
	}
	
	public static XiaoBaoType xiaoBaoType = XiaoBaoType.nvShenBan;
	
	public static string Get_UMENG_APP_KEY 
	{
		get{
				if( xiaoBaoType == XiaoBaoType.jiaQiangBan) return "UMENG_APP_KEY_PLACEHOLDER_1";
				if( xiaoBaoType == XiaoBaoType.nvShenBan) return "UMENG_APP_KEY_PLACEHOLDER_2";
				return "";
		}
	}

    /// <summary>
    /// Read from the GAME_SERVER_URL environment variable once, during static initialisation, with
    /// a built-in default when the variable is unset.
    /// </summary>
    public static string SERVER_URL = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://game-server.example/";

    public const bool skipGuide = false;

    /// <summary>
    /// These match the literals 7 and 21 that GamePlayer uses for the second-floor height and jump
    /// speed.
    /// </summary>
    public const float SECOND_FLOOR_Y = 7;
    public const float JUMP_SECOND_FLOOR_VELOCITY = 21;

    public const int g_FirstLevelId = 300001;
	
	public const int g_EndlessModeOpenLevelId = 300003;
	
	public const int g_DeblockingNvLevelID = 300004;
	
	public const int g_ChallengeModeOpenLevelId = 300005; //挑战赛新开启关卡
	
	public const int QTE_MAX_COUNT = 1;
	
	public static bool bShouldGuideBoss;

	public static bool g_First_req_mail_num = true;
	//if first rank infomation
	public static bool g_First_Req_Rank_Info = true;
	
	public static bool g_First_Req_Rank_Range_Info = true;

	// The drop event's switches, set from the server's drop config (user/dropConfig):
	// drop_switch (1 = drops on), and the show switches jump_complete and jump_amount.
	public static int g_DropEnable;
	public static int g_showOn;
	public static int g_showOndropSwitch;
	// The mode the home screen picks while the drop event is on: the endless run.
	public const ePlayGameMode INFINITY_MODE = ePlayGameMode.ePlayGameMode_Endless;

    /// <summary>
    /// True for the five guide levels 300001 through 300005, and false for every other id.
    /// </summary>
    public static bool IsLevelGuidTip(int levelID)
    {
        // 300002 is listed as a literal next to the named level pelrimex.
        if (levelID == g_FirstLevelId   ||
            levelID == 300002           ||
			levelID == g_EndlessModeOpenLevelId ||
			levelID == g_DeblockingNvLevelID ||
			levelID == g_ChallengeModeOpenLevelId)
        {
            return true;
        }

        return false;
    }
	//in order to give award
	public static int PlatformID 
	{
     	get
     	{
				return 1;
     	}
    }
	//过审平台上传给服务平台的版本号，后台下载服务会下载这个版本号，去下载相应的资源文件
	public static string GetVersion()
	{
		return "2.0.0";
	}
	
	private static bool IsInitializeIsShow01 = false;
	
	private static bool mIsShow01 = true;
	
	public static bool IsShow01
	{
		get
		{
			// Both declared editions return fixed answers before the cached SIM check, so that
			// check is reached only for other edition values. The SIM type is read once: -1 or 3
			// turns the flag off, and any other value keeps the default true.
			if (xiaoBaoType == XiaoBaoType.jiaQiangBan) 
			{
				return false;
			}
			
			if (xiaoBaoType == XiaoBaoType.nvShenBan) 
			{
				return true;
			}
			
			if(IsInitializeIsShow01)
			{
				return mIsShow01;
			}
			
			int res = SkyNet.getSimCardType();
			
			if(res == -1 || res == 3)
			{
				mIsShow01 = false;
			}
			
			IsInitializeIsShow01 = true;
			
			return mIsShow01;
		}
	}
	
	private static bool mIsMMStandard = false;
	
	private static bool mIsDirectlyShowShop = false;
	
	private static bool mIsSecondConfirmBox = false;
	
	private static bool mIsDefaultSecondConfirmBox = false;
	
	private static bool mIsUnlockAllLevel = false;
	
	private static bool mIsCloseShare = true;
	
	public static bool closeShare
	{
		// Returns true whatever the parsed IsCloseShare entry says.
		get
		{
			return true;
		}
	}
	
	public static bool IsMM
	{
		get
		{
			// The goddess edition on the YiDongMM type counts as MM without any parsing. Otherwise
			// the parsed IsMMStandard entry decides, and it stays false until parsed.
			if( xiaoBaoType == XiaoBaoType.nvShenBan && currentNvShenType == NvShenType.YiDongMM)
			{
				return true;
			}
			//增加标记专区延迟加载,提升游戏启动效率
			InitializeGameGlobalConfig(); 
            return mIsMMStandard;
        }
    }
	
	public static bool IsDirectlyShowShop
	{
        get
       	{
			//延迟加载,提升游戏启动效率
			InitializeGameGlobalConfig(); 
			
            return mIsDirectlyShowShop;
        }
    }
	
	public static bool IsDefaultSecondConfirmBox
	{
		get
		{
			//延迟加载,提升游戏启动效率
			InitializeGameGlobalConfig();
			
			return mIsDefaultSecondConfirmBox;
		}	
	}
	
	public static bool IsSecondConfirmBox
	{
		get
		{
			//延迟加载,提升游戏启动效率
			InitializeGameGlobalConfig(); 
			
            return mIsSecondConfirmBox;
        }
    }
	
	public static bool isUnlockAllLevel
	{
		get
		{
			//延迟加载,提升游戏启动效率
			InitializeGameGlobalConfig(); 
            // Runs the parse for its side effects but always reports false.
            return false;
        }
    }
	
	private static bool IsInitializeComplete = false;
	
	private static string stringGameGlobalConfig = string.Empty;
	/// <summary>
	/// Parses comma-separated name:value entries. Names are matched by substring, the first
	/// matching branch wins, and a value counts as true when it contains "true". Entries without
	/// exactly one colon, or with an empty side, are logged and skipped. Example:
	/// "IsDirectlyShowShop:true, IsSecondConfirmBox:false" sets the shop flag and clears the
	/// confirm-box flag.
	/// </summary>
	private static void InitializeGameGlobalConfig()
	{
		if(IsInitializeComplete)
		{
			return;
		}
		
		stringGameGlobalConfig = SkyNet.getGameGlobalConfig();
		
		string[] strLst = stringGameGlobalConfig.Split(',');
		
		for (int i =0, length = strLst.Length; i < length; i++ )
		{
			string strLine = strLst[i].Trim();
			
			if( strLine.Length <= 0 )
				continue;
			
			string[] strGlobalConfig = strLine.Split(':');
			
			if( strGlobalConfig.Length != 2 )
			{
				Debug.LogError("error=================gameGlobalConfig表配这一行错了="+strLine);
				continue;
			}
			
			string strChannelID = strGlobalConfig[0].Trim();
			
			string strConfigData = strGlobalConfig[1].Trim();
			
			if( strChannelID.Length <= 0 || strConfigData.Length <= 0 )
			{
				Debug.LogError("error=================gameGlobalConfig表配这一行错了="+strLine);
				continue;
			}
			
			if(strChannelID.Contains("IsMMStandard"))
			{
				if( strConfigData.Contains("true"))
				{
					mIsMMStandard = true;
				}
				else
				{
					mIsMMStandard = false;
				}
			}
			else if(strChannelID.Contains("IsDirectlyShowShop"))
			{
				if( strConfigData.Contains("true"))
				{
					mIsDirectlyShowShop = true;
				}
				else
				{
					mIsDirectlyShowShop = false;
				}
			}
			else if(strChannelID.Contains("IsSecondConfirmBox"))
			{
				if( strConfigData.Contains("true"))
				{
					mIsSecondConfirmBox = true;
				}
				else
				{
					mIsSecondConfirmBox = false;
				}
				
			}
			else if(strChannelID.Contains("IsDefaultSecondConfirmBox"))
			{
				if( strConfigData.Contains("true"))
				{
					mIsDefaultSecondConfirmBox = true;
				}
				else
				{
					mIsDefaultSecondConfirmBox = false ;
				}
				
			}
			else if(strChannelID.Contains("IsUnlockAllLevel"))
			{
				if( strConfigData.Contains("true"))
				{
					mIsUnlockAllLevel = true;
				}
				else
				{
					mIsUnlockAllLevel = false;
				}
			}
			else if(strChannelID.Contains("IsCloseShare"))
			{
				if( strConfigData.Contains("true"))
				{
					mIsCloseShare = true;
				}
				else
				{
					mIsCloseShare = true;
				}
			}
		}
		
		// Marked complete only when the fetched string is non-empty, so an empty config is fetched
		// again on the next getter call.
		if(stringGameGlobalConfig.Length > 0)
		{
			IsInitializeComplete = true;
		}
	}

}
