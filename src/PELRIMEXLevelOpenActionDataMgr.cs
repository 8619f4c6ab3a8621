/*
 * Tracks which game functions have been unlocked by passing levels, saves that state to a JSON
 * file, and answers whether guide circles should appear. DeserializeOpenActionData fills the
 * action table from OpenActionData.txt, or from the config table when the file is missing or
 * unparsable. PassLevelTriggerOpenAction opens the matching actions, picks at most one pending
 * guide and saves. GetSkipGuideMode later uses up that pending guide once. IsAppearCricle checks
 * open and first-open flags, or for lottery states asks IsMeetTipLottery whether the player can
 * pay for a draw.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using System.IO;

/// <summary>
/// Runtime state of one unlockable action. isOpen and isFristOpen are saved to disk; isCanGuide
/// lives only in memory; configData is the matching config row.
/// </summary>
public class LevelOpenActionData
{
	public int actionID;
	public bool isCanGuide;
	
	public bool isOpen;
	public bool isFristOpen;
	
	public LevelOpenFuction configData;
	
	/// <summary>
	/// Builds fresh state from a config row with every flag false; callers set isOpen afterwards
	/// from level progress.
	/// </summary>
	public LevelOpenActionData(LevelOpenFuction tData)
	{
		actionID = tData.actionID;
		isCanGuide = false;
		configData = tData;
		isOpen = false;
		isFristOpen = false;
	}
	
	/// <summary>
	/// Restores one saved entry. Missing keys keep their defaults (0 and false), and any nonzero
	/// int reads as true.
	/// </summary>
	public LevelOpenActionData(Dictionary<string, object> data)
	{
		object obj = null;
		if (data.TryGetValue("actionID", out obj))
		{
			actionID = JSONTools.ReadInt(obj);
		}
		if (data.TryGetValue("isFristOpen", out obj))
		{
			isFristOpen = JSONTools.ReadInt(obj) == 0 ? false : true;
		}
		if (data.TryGetValue("isOpen", out obj))
		{
			isOpen = JSONTools.ReadInt(obj) == 0 ? false : true;
		}
		
		isCanGuide = false;
		
		LoadConfigMgr.Instance.LoadDicLevelOpenActionConfigData();
		Dictionary<int, LevelOpenFuction> tDicLevelOpenDic = LoadConfigMgr.Instance.mLevelOpenFuctionDateConfig;
		// On an unknown id, TryGetValue leaves configData null; PassLevelTriggerOpenAction checks
		// for that before using it.
		if(!tDicLevelOpenDic.TryGetValue(actionID, out configData))
		{
			Debug.LogError("not find configData ID = " + actionID);
		}
	}
	
	//序列化数据
	public Dictionary<string, object> ToDic()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("actionID", actionID);
		dic.Add("isFristOpen", isFristOpen ? 1 : 0);
		dic.Add("isOpen", isOpen ? 1 : 0);
		return dic;
	}
}
	
public class PELRIMEXLevelOpenActionDataMgr {
	private static PELRIMEXLevelOpenActionDataMgr instance;
	public static PELRIMEXLevelOpenActionDataMgr Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PELRIMEXLevelOpenActionDataMgr();
			}
			return instance;
		}
	}

	/// <summary>
	/// Pending guide action, set by PassLevelTriggerOpenAction and cleared by GuidFinsh; null means
	/// no guide is pending.
	/// </summary>
	private LevelOpenActionData mCurrentActionData;
	private Dictionary<int, LevelOpenActionData> mLevelOpenActionData = new Dictionary<int, LevelOpenActionData>();

	/// <summary>
	/// Rebuilds the table from the config alone. An action is marked open when the level in its
	/// openFuctionValue is already open.
	/// </summary>
	private void Init()
	{
		mLevelOpenActionData.Clear();
		
		//读取表格
		LoadConfigMgr.Instance.LoadDicLevelOpenActionConfigData();
		Dictionary<int, LevelOpenFuction> tLevelOpenActionData = LoadConfigMgr.Instance.mLevelOpenFuctionDateConfig;
		
		foreach (var tData in tLevelOpenActionData.Values)
		{
			LevelOpenActionData newData = new LevelOpenActionData(tData);
			newData.isOpen = GameLevelMgr.SharedInstance.IsLevelOpen(newData.configData.openFuctionValue);
			mLevelOpenActionData.Add(tData.actionID, newData);
		}
	}
	
	/// <summary>
	/// Returns Nor unless a guide is pending. A pending guide's skipState is cast to the mode and
	/// the guide is then cleared, so a second call returns Nor.
	/// </summary>
	public FuncOpenPopUI.GuideMode GetSkipGuideMode()
	{
		if (mCurrentActionData == null)
		{
			return FuncOpenPopUI.GuideMode.Nor;
		}
		FuncOpenPopUI.GuideMode tGuideMode = FuncOpenPopUI.GuideMode.Nor;
		if (mCurrentActionData.isCanGuide)
		{
			tGuideMode = (FuncOpenPopUI.GuideMode)mCurrentActionData.configData.skipState;
			GuidFinsh();
		}
		return tGuideMode;
	}
	
	//跳转处理完成
	public void GuidFinsh()
	{
		if (mCurrentActionData != null)
		{
			mCurrentActionData.isCanGuide = false;
			mCurrentActionData = null;
		}
	}
	
	/// <summary>
	/// Called when a level is passed. Every entry with openFuctionState 1 and openFuctionValue
	/// equal to levelID becomes open and first-open. Only the first one with a nonzero skipState
	/// becomes the pending guide; later ones are logged. The file is written if any entry
	/// matched.
	/// </summary>
	public void PassLevelTriggerOpenAction(int levelID)
	{
		// Cleared first, so a level that unlocks nothing leaves no pending guide from an earlier
		// pass.
		mCurrentActionData = null;
		bool isSkip = false;
		bool isOpenFunc = false;
		foreach (LevelOpenActionData tLevelOpenData in mLevelOpenActionData.Values)
		{
			if (tLevelOpenData.configData != null && tLevelOpenData.configData.openFuctionState == 1 && tLevelOpenData.configData.openFuctionValue == levelID)
			{
				isOpenFunc = true;
				if (tLevelOpenData.configData.skipState != 0)
				{
					if (!isSkip)
					{
						tLevelOpenData.isCanGuide = true;
						mCurrentActionData = tLevelOpenData;
						isSkip = true;
					}
					else
					{
						Debug.LogError("double skip id = " + tLevelOpenData.configData.openFuctionValue);
					}
				}
				tLevelOpenData.isOpen = true;
				tLevelOpenData.isFristOpen = true;
				// Opening either the boss or the PK action sets the global boss guide flag.
				if (tLevelOpenData.configData.actionID == (int)eFuctionAction.eFuctionAction_Boss || tLevelOpenData.configData.actionID == (int)eFuctionAction.eFuctionAction_Pk)
				{
					GlobalConfig.bShouldGuideBoss = true;
				}
			}
		}
		if (isOpenFunc)
		{
			SerializeOpenActionData();
		}
	}
	
	/// <summary>
	/// The default argument clears the first-open flag, and the change is saved at once. An unknown
	/// action is logged by GetOpenFuctionValue and nothing is saved.
	/// </summary>
	public void ChangeFristOpen(eFuctionAction action, bool isTrue = false)
	{
		LevelOpenActionData actionData = GetOpenFuctionValue(action);
		if (actionData != null)
		{
			actionData.isFristOpen = isTrue;
			SerializeOpenActionData();
		}
	}
	
	/// <summary>
	/// Returns null and logs an error when the action has no entry; every caller in this class
	/// checks for null.
	/// </summary>
	public LevelOpenActionData GetOpenFuctionValue(eFuctionAction action)
	{
		LevelOpenActionData tActionData = null;
		if(!mLevelOpenActionData.TryGetValue((int)action, out tActionData))
		{
			Debug.LogError("Not Find action = " + action);
		}
		return tActionData;
	}
	
	/// <summary>
	/// Boss is true when either the boss or the PK action is open and still first-open; PlayBoss
	/// and PlayPk each check one action. Grouped lottery states try single draws before multi draws
	/// and stop at the first affordable one. Lottery and EnitiyLottery also require their action to
	/// be open, while CoinLottery, DiamondLottery, IntegralLottery and PkGotoLottery do not.
	/// CheckPkFight and any unlisted state return false.
	/// </summary>
	public bool IsAppearCricle(eGuideCircleState state)
	{
		bool isFind = false;
		switch(state)
		{
		case eGuideCircleState.eGuideCircleState_Boss:
			LevelOpenActionData tBossAction = GetOpenFuctionValue(eFuctionAction.eFuctionAction_Boss);
			LevelOpenActionData tPkAction = GetOpenFuctionValue(eFuctionAction.eFuctionAction_Pk);
			isFind = ((tBossAction != null && tBossAction.isOpen && tBossAction.isFristOpen) || (tPkAction != null && tPkAction.isOpen  && tPkAction.isFristOpen));
			break;
		case eGuideCircleState.eGuideCircleState_PlayBoss:
			LevelOpenActionData tPlayBossAction = GetOpenFuctionValue(eFuctionAction.eFuctionAction_Boss);
			isFind = (tPlayBossAction != null && tPlayBossAction.isOpen && tPlayBossAction.isFristOpen);
			break;
		case eGuideCircleState.eGuideCircleState_PlayPk:
			LevelOpenActionData tPlayPkAction = GetOpenFuctionValue(eFuctionAction.eFuctionAction_Pk);
			isFind = (tPlayPkAction != null && tPlayPkAction.isOpen  && tPlayPkAction.isFristOpen);
			break;
		case eGuideCircleState.eGuideCircleState_CheckPkFight:
			break;
		case eGuideCircleState.eGuideCircleState_PkGotoLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneIntegralLottery);     
			if (isFind)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreIntegralLottery);
			if (isFind)
			{
				break;
			}
			
			
			break;
		// Order is coin, diamond, then integral, each single before multi; e.g. with too few coins
		// but enough diamonds for one draw, the result is true at the OneDiamond check.
		case eGuideCircleState.eGuideCircleState_Lottery:
			LevelOpenActionData tLotteryAction = GetOpenFuctionValue(eFuctionAction.eFuctionAction_Lottery);
			if (tLotteryAction == null || !tLotteryAction.isOpen)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneCoinLottery);     
			if (isFind)
			{
				break;
			} 
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreCoinLottery);
			if (isFind)
			{
				break;
			}
			
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneDiamondLottery);     
			if (isFind)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreDiamondLottery);
			if (isFind)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneIntegralLottery);     
			if (isFind)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreIntegralLottery);
			if (isFind)
			{
				break;
			}
			
			break;
		case eGuideCircleState.eGuideCircleState_CoinLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneCoinLottery);     
			if (isFind)
			{
				break;
			} 
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreCoinLottery);
			if (isFind)
			{
				break;
			}
			
			
			break;
		case eGuideCircleState.eGuideCircleState_OneCoinLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneCoinLottery);     
			break;
		case eGuideCircleState.eGuideCircleState_MoreCoinLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreCoinLottery);     
			break;
		case eGuideCircleState.eGuideCircleState_DiamondLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneDiamondLottery);     
			if (isFind)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreDiamondLottery);
			if (isFind)
			{
				break;
			}
			
			break;
		case eGuideCircleState.eGuideCircleState_OneDiamondLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneDiamondLottery);     
			break;
		case eGuideCircleState.eGuideCircleState_MoreDiamondLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreDiamondLottery);     
			break;
		case eGuideCircleState.eGuideCircleState_IntegralLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneIntegralLottery);     
			if (isFind)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreIntegralLottery);
			if (isFind)
			{
				break;
			}
			
			
			break;

		case eGuideCircleState.eGuideCircleState_OneIntegralLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneIntegralLottery);     
			break;
		case eGuideCircleState.eGuideCircleState_MoreIntegralLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreIntegralLottery);     
			break;
		case eGuideCircleState.eGuideCircleState_EnitiyLottery:
			LevelOpenActionData tEnitiyLotteryAction = GetOpenFuctionValue(eFuctionAction.eFuctionAction_EntityLottery);
			if (tEnitiyLotteryAction == null || !tEnitiyLotteryAction.isOpen)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneEnitiyLottery);     
			if (isFind)
			{
				break;
			}
			
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreEnitiyLottery);
			if (isFind)
			{
				break;
			}
			
			
			break;
			
		case eGuideCircleState.eGuideCircleState_OneEnitiyLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_OneEnitiyLottery);     
			break;
		case eGuideCircleState.eGuideCircleState_MoreEnitiyLottery:
			isFind = IsMeetTipLottery(eGuideCircleState.eGuideCircleState_MoreEnitiyLottery);     
			break;
		}
		return isFind;
	}
	
	//可以显示提示显示
	public bool IsMeetTipLottery(eGuideCircleState state)
	{
		// With no lottery data loaded or no player, every state returns false.
		if (LotteryMgr.g_lotteryVo == null)
		{
			return false;
		}
		
		PlayerStats myProfile = GameProfile.SharedInstance.Player;
		if (myProfile == null)
		{
			return false;
		}
		
		bool isFind = false;
		
		if (state == eGuideCircleState.eGuideCircleState_OneCoinLottery || state == eGuideCircleState.eGuideCircleState_MoreCoinLottery)
		{
			LotteryVo tVo = LotteryMgr.g_lotteryVo;
			// Needs exactly two buttons, otherwise the result stays false. The button with times
			// == 1 is the single draw and the other is the multi draw; e.g. if button3[0].times is
			// 10, single is button3[1] and multi is button3[0].
			if (tVo.button3.Length == 2)
			{
				bool isMore = state == eGuideCircleState.eGuideCircleState_MoreCoinLottery ? true : false;
				LotteryButton button3 = null;
				if (tVo.button3[0].times == 1)
				{
					button3 = !isMore ? tVo.button3[0] : tVo.button3[1];
				}
				else
				{
					button3 = !isMore ? tVo.button3[1] : tVo.button3[0];
				}
				
				// Affordable when the balance is at least the cost, so an exact match counts as
				// true.
				isFind = myProfile.coinCount >= button3.cost_count;
			}
		}
		else if (state == eGuideCircleState.eGuideCircleState_OneDiamondLottery || state == eGuideCircleState.eGuideCircleState_MoreDiamondLottery)
		{
			LotteryVo tVo = LotteryMgr.g_lotteryVo;
			if (tVo.button2.Length == 2)
			{
				bool isMore = state == eGuideCircleState.eGuideCircleState_MoreDiamondLottery ? true : false;
				LotteryButton button2 = null;
				if (tVo.button2[0].times == 1)
				{
					button2 = !isMore ? tVo.button2[0] : tVo.button2[1];
				}
				else
				{
					button2 = !isMore ? tVo.button2[1] : tVo.button2[0];
				}
				
				isFind = myProfile.specialCurrencyCount >= button2.cost_count;
			}
		}
		else if (state == eGuideCircleState.eGuideCircleState_OneIntegralLottery || state == eGuideCircleState.eGuideCircleState_MoreIntegralLottery)
		{
			LotteryVo tVo = LotteryMgr.g_lotteryVo;
			if (tVo.button1.Length == 2)
			{
				bool isMore = state == eGuideCircleState.eGuideCircleState_MoreIntegralLottery ? true : false;
				LotteryButton button1 = null;
				if (tVo.button1[0].times == 1)
				{
					button1 = !isMore ? tVo.button1[0] : tVo.button1[1];
				}
				else
				{
					button1 = !isMore ? tVo.button1[1] : tVo.button1[0];
				}
				isFind = ISingleton<PVPLocalData>.Instance.AccountData.integral >= button1.cost_count;
			}
		}
		else if (state == eGuideCircleState.eGuideCircleState_OneEnitiyLottery || state == eGuideCircleState.eGuideCircleState_MoreEnitiyLottery)
		{
			LotteryVo tVo = LotteryMgr.g_lotteryVo;
			//实体抽奖
			if (tVo.button4.Length == 2)
			{
				bool isMore = state == eGuideCircleState.eGuideCircleState_MoreEnitiyLottery ? true : false;
				LotteryButton tButton = null;
				if (tVo.button4[0].times == 1)
				{
					tButton = !isMore ? tVo.button4[0] : tVo.button4[1];
				}
				else
				{
					tButton = !isMore ? tVo.button4[1] : tVo.button4[0];
				}
				isFind = myProfile.awardCount >= tButton.cost_count;
			}
		}
		return isFind;
	}
	
	//序列化数据
	public void SerializeOpenActionData()
	{
		Dictionary<string, object> allReplayData = new Dictionary<string, object>();
		List<object> dataReplay = new List<object>();
		foreach (var tData in mLevelOpenActionData.Values)
		{
			dataReplay.Add(tData.ToDic());
		}
		
		allReplayData.Add("OpenActionData", dataReplay);
		
		// 保存
		Dictionary<string, object> saveData = SaveLoad.Save(allReplayData);
		string dataString = Json.Serialize(saveData);
		
		string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "OpenActionData.txt";
		try
		{
			using (StreamWriter sw = File.CreateText(path)) // 文件已存在会覆盖
			{
				sw.WriteLine(dataString);
				sw.Close();
			}
		}
		catch (System.Exception ex)
		{
			Dictionary<string, string> eventAttr = new Dictionary<string, string>();
			eventAttr.Add("Exception", ex.ToString());
		}
		// 调用GC
		System.GC.Collect();
	}
	
	//反序列数据
	public void DeserializeOpenActionData()
	{
		// Cleared first, so a repeat call replaces the table rather than merging into it.
		mLevelOpenActionData.Clear();
		string path = Application.persistentDataPath + Path.DirectorySeparatorChar + "OpenActionData.txt";
		if (!File.Exists(path))
		{
			// Init runs only when there is no file; config entries missing from an existing
			// file are added after it is loaded.
			Init();
			return;
		}
		
		
		using (StreamReader sr = File.OpenText(path))
		{
			string input = sr.ReadToEnd();
			
			var decryped = Json.Deserialize(input) as Dictionary<string, object>;
			if (decryped == null)
			{
				// Content that does not parse to an object falls back to building from the config.
				Init();
				return;
			}
			// Expects the parsed object to hold a data entry containing the OpenActionData list.
			Dictionary<string, object> data = decryped["data"] as Dictionary<string, object>;
			IList<object> listData = data["OpenActionData"] as IList<object>;
			
			for (int i = 0, iMax = listData.Count; i < iMax; ++i)
			{
				LevelOpenActionData newData = new LevelOpenActionData(listData[i] as Dictionary<string, object>);
				// Dictionary.Add throws if the file repeats an actionID.
				mLevelOpenActionData.Add(newData.actionID, newData);
			}
		}
		
		LoadConfigMgr.Instance.LoadDicLevelOpenActionConfigData();
		// Added entries take isOpen from current level progress, while entries read from the file
		// keep their saved flags.
		foreach (var tData in LoadConfigMgr.Instance.mLevelOpenFuctionDateConfig.Values)
		{
			if (!mLevelOpenActionData.ContainsKey(tData.actionID))
			{
				LevelOpenActionData tNewData = new LevelOpenActionData(tData);
				tNewData.isOpen = GameLevelMgr.SharedInstance.IsLevelOpen(tNewData.configData.openFuctionValue);
				mLevelOpenActionData.Add(tData.actionID, tNewData);
			}
		}
	}
}
