using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's wallet, bag and progress, held by GameProfile.SharedInstance.Player and saved with
/// it. Currencies are kept in DataLock like the other player numbers. A spend that the balance
/// cannot cover is refused and changes nothing: SubItem answers false, AddGameMoney logs an error.
/// </summary>
public class PlayerStats
{
	/// <summary>
	/// Most level-up materials of one kind the player can hold.
	/// </summary>
	public const int Character_Level_Up_Prop_Max_Count = 99;

	/// <summary>
	/// Energy refills g_EnergyRecoverCount points every g_EnergyRecoverTime seconds while below
	/// g_MaxEnergyCount (the top bar hides its countdown from 10 on). The server's game config
	/// (common/getGameConfig) replaces the refill when it has arrived: power is the seconds between
	/// two refills, power_count the points each one gives.
	/// </summary>
	public const int g_MaxEnergyCount = 10;
	public const int g_EnergyRecoverTime = 300;
	public const int g_EnergyRecoverCount = 1;

	/// <summary>
	/// Bag slots: four pages of 4x3.
	/// </summary>
	public const int g_BagItemMaxNum = 48;

	/// <summary>
	/// Clock of the energy refill, in UTC seconds: the device time at start plus the engine's
	/// realtimeSinceStartup, so it runs with game time and carries over between runs.
	/// </summary>
	static readonly long s_StartTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.realtimeSinceStartup;

	static long NowSeconds()
	{
		return s_StartTime + (long)Time.realtimeSinceStartup;
	}

	#region wallet

	public int coinCount
	{
		get { return DataLock.Instance.getSimpleData("PlayerStats_coinCount"); }
		set { DataLock.Instance.setSimpleData("PlayerStats_coinCount", value); }
	}

	/// <summary>
	/// Diamonds.
	/// </summary>
	public int specialCurrencyCount
	{
		get { return DataLock.Instance.getSimpleData("PlayerStats_specialCurrencyCount"); }
		set { DataLock.Instance.setSimpleData("PlayerStats_specialCurrencyCount", value); }
	}

	/// <summary>
	/// Lottery tickets of the real-prize lottery.
	/// </summary>
	public int awardCount
	{
		get { return DataLock.Instance.getSimpleData("PlayerStats_awardCount"); }
		set { DataLock.Instance.setSimpleData("PlayerStats_awardCount", value); }
	}

	/// <summary>
	/// Revive drinks.
	/// </summary>
	public int resurgenceEnergy
	{
		get { return DataLock.Instance.getSimpleData("PlayerStats_resurgenceEnergy"); }
		set { DataLock.Instance.setSimpleData("PlayerStats_resurgenceEnergy", value); }
	}

	public int nAchieveScore
	{
		get { return DataLock.Instance.getSimpleData("PlayerStats_nAchieveScore"); }
		set { DataLock.Instance.setSimpleData("PlayerStats_nAchieveScore", value); }
	}

	int mEnergyCount
	{
		get { return DataLock.Instance.getSimpleData("PlayerStats_energyCount"); }
		set { DataLock.Instance.setSimpleData("PlayerStats_energyCount", value); }
	}

	// Start of the point now refilling; kept at the present while energy is at the cap.
	long mEnergyRecoverTime;

	public int energyCount
	{
		get
		{
			RecoverEnergy();
			return mEnergyCount;
		}
	}

	/// <summary>
	/// Seconds until the next refill; 0 at the cap.
	/// </summary>
	public int curAddEnergyLeftTime
	{
		get
		{
			RecoverEnergy();
			if (mEnergyCount >= g_MaxEnergyCount)
			{
				return 0;
			}
			return (int)(mEnergyRecoverTime + EnergyRecoverTime - NowSeconds());
		}
	}

	int EnergyRecoverCount
	{
		get
		{
			GameConfig config = ISingleton<GameConfigFromServerManager>.Instance.data;
			return (config != null && config.power_count > 0) ? config.power_count : g_EnergyRecoverCount;
		}
	}

	int EnergyRecoverTime
	{
		get
		{
			GameConfig config = ISingleton<GameConfigFromServerManager>.Instance.data;
			return (config != null && config.power > 0) ? config.power : g_EnergyRecoverTime;
		}
	}

	/// <summary>
	/// Adds the refills due since mEnergyRecoverTime, up to the cap. Bought energy above the cap
	/// stays; it only stops the refill.
	/// </summary>
	void RecoverEnergy()
	{
		long now = NowSeconds();
		if (mEnergyCount >= g_MaxEnergyCount || now < mEnergyRecoverTime)
		{
			mEnergyRecoverTime = now;
			return;
		}

		int recoverTime = EnergyRecoverTime;
		long times = (now - mEnergyRecoverTime) / recoverTime;
		if (times > 0)
		{
			mEnergyCount = (int)Math.Min(g_MaxEnergyCount, mEnergyCount + times * EnergyRecoverCount);
			mEnergyRecoverTime = mEnergyCount >= g_MaxEnergyCount ? now : mEnergyRecoverTime + times * recoverTime;
		}
	}

	#endregion

	#region progress

	public int bestScore;
	public int bestScoreCharacterId;
	public int bestScoreCharacterTheme;
	public int endlessBestScore;
	public int activePlayerCharacter;
	public string nickName = string.Empty;
	public GameType nHighestGameType = GameType.GameType_Nomal;
	public int nRCount;

	// Daily login award: streak day (1-based) and whether today's award is taken (1).
	public int nContinuousDay;
	public int bIsGetDayAward;
	// Day number of the last daily refresh.
	int mRefreshDay;

	// 1 once the 360 login award is taken.
	public int mIsLoading360;

	// Achievement award ids not exchanged yet, in id order.
	public List<int> nNotAchieveAwards = new List<int>();

	public List<RankingInfoData> RankData;

	#endregion

	#region owned things

	public Dictionary<int, PropOwnData> dicOwnPropData = new Dictionary<int, PropOwnData>();
	public Dictionary<int, CharacterOwnWeapData> dicOwnWeaponData = new Dictionary<int, CharacterOwnWeapData>();
	// level-up material id -> count
	public Dictionary<int, int> mLevelUpPropNum = new Dictionary<int, int>();
	// shop items bought at least once (no first-buy bonus any more)
	List<int> mBuyItemList = new List<int>();
	public ItemBaseData[] mItemDataArr = new ItemBaseData[g_BagItemMaxNum];

	public int validItemDataNum
	{
		get
		{
			int num = 0;
			for (int i = 0; i < mItemDataArr.Length; i++)
			{
				if (mItemDataArr[i].itemID != 0)
				{
					num++;
				}
			}
			return num;
		}
	}

	#endregion

	#region feature data

	public LevelDataMgr mLevelDataMgr = new LevelDataMgr();
	public GameLeveDataMgr mGameLeveMgr = new GameLeveDataMgr();
	public PELRIMEXSignInDataMgr mPELRIMEXSignInDataMgr = new PELRIMEXSignInDataMgr();
	public PrewarPropsDataMgr mPrewarPropsDataMgr = new PrewarPropsDataMgr();
	public AchievementDataMgr mAchieveMgr = new AchievementDataMgr();
	public EntityAwardMgr mEntityAwardMgr = new EntityAwardMgr();
	public PELRIMEXTollgateTaskDataMgr mPELRIMEXTollgateTaskDataMgr = PELRIMEXTollgateTaskDataMgr.Instance;
	public DayTaskDataMgr mDayTaskDataMgr = DayTaskDataMgr.Instance;

	#endregion

	public PlayerStats()
	{
		for (int i = 0; i < mItemDataArr.Length; i++)
		{
			mItemDataArr[i] = new ItemBaseData(i + 1);
		}
	}

	/// <summary>
	/// A new player: empty wallet, full energy, everything else from the config tables.
	/// </summary>
	public void Init()
	{
		coinCount = 0;
		specialCurrencyCount = 0;
		awardCount = 0;
		resurgenceEnergy = 0;
		nAchieveScore = 0;
		mEnergyCount = g_MaxEnergyCount;
		mEnergyRecoverTime = NowSeconds();

		nNotAchieveAwards.Clear();
		nNotAchieveAwards.AddRange(LoadConfigMgr.Instance.mDicAchievementAwardConfigData.Keys);
		nNotAchieveAwards.Sort();

		mLevelDataMgr.Init();
		mAchieveMgr.Init();
		mPrewarPropsDataMgr.Init();
		mPELRIMEXSignInDataMgr.Init();
		mPELRIMEXTollgateTaskDataMgr.Init();
		mDayTaskDataMgr.ResetData();
	}

	#region save

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("coinCount", coinCount);
		dict.Add("specialCurrencyCount", specialCurrencyCount);
		dict.Add("energyCount", energyCount);
		dict.Add("energyRecoverTime", mEnergyRecoverTime);
		dict.Add("awardCount", awardCount);
		dict.Add("resurgenceEnergy", resurgenceEnergy);
		dict.Add("nAchieveScore", nAchieveScore);
		dict.Add("bestScore", bestScore);
		dict.Add("bestScoreCharacterId", bestScoreCharacterId);
		dict.Add("bestScoreCharacterTheme", bestScoreCharacterTheme);
		dict.Add("endlessBestScore", endlessBestScore);
		dict.Add("activePlayerCharacter", activePlayerCharacter);
		dict.Add("nickName", nickName);
		dict.Add("nHighestGameType", (int)nHighestGameType);
		dict.Add("nRCount", nRCount);
		dict.Add("nContinuousDay", nContinuousDay);
		dict.Add("bIsGetDayAward", bIsGetDayAward);
		dict.Add("nRefreshDay", mRefreshDay);
		dict.Add("mIsLoading360", mIsLoading360);

		List<object> list = new List<object>();
		for (int i = 0; i < nNotAchieveAwards.Count; i++)
		{
			list.Add(nNotAchieveAwards[i]);
		}
		dict.Add("nNotAchieveAwards", list);

		list = new List<object>();
		foreach (PropOwnData data in dicOwnPropData.Values)
		{
			list.Add(data.ToDict());
		}
		dict.Add("OwnProps", list);

		list = new List<object>();
		foreach (CharacterOwnWeapData data in dicOwnWeaponData.Values)
		{
			list.Add(data.ToDict());
		}
		dict.Add("OwnWeapons", list);

		Dictionary<string, object> levelUpProps = new Dictionary<string, object>();
		foreach (KeyValuePair<int, int> kv in mLevelUpPropNum)
		{
			levelUpProps.Add(kv.Key.ToString(), kv.Value);
		}
		dict.Add("LevelUpProps", levelUpProps);

		list = new List<object>();
		for (int i = 0; i < mBuyItemList.Count; i++)
		{
			list.Add(mBuyItemList[i]);
		}
		dict.Add("BuyItems", list);

		list = new List<object>();
		for (int i = 0; i < mItemDataArr.Length; i++)
		{
			list.Add(mItemDataArr[i].ToDict());
		}
		dict.Add("BagItems", list);

		dict.Add("LevelData", mLevelDataMgr.ToDict());
		dict.Add("AchieveData", mAchieveMgr.ToDict());
		dict.Add("DayTaskData", mDayTaskDataMgr.ToDict());
		dict.Add("PrewarPropsData", mPrewarPropsDataMgr.ToDict());
		dict.Add("SignInData", mPELRIMEXSignInDataMgr.ToDict());
		dict.Add("TollgateTaskData", mPELRIMEXTollgateTaskDataMgr.ToDict());
		return dict;
	}

	/// <summary>
	/// Reads a saved player over a new one (Init), so keys the save lacks keep their start values.
	/// </summary>
	public void FillData(Dictionary<string, object> data)
	{
		Init();

		if (data.ContainsKey("coinCount")) coinCount = JSONTools.ReadInt(data["coinCount"]);
		if (data.ContainsKey("specialCurrencyCount")) specialCurrencyCount = JSONTools.ReadInt(data["specialCurrencyCount"]);
		if (data.ContainsKey("energyCount")) mEnergyCount = JSONTools.ReadInt(data["energyCount"]);
		if (data.ContainsKey("energyRecoverTime")) mEnergyRecoverTime = Convert.ToInt64(data["energyRecoverTime"]);
		if (data.ContainsKey("awardCount")) awardCount = JSONTools.ReadInt(data["awardCount"]);
		if (data.ContainsKey("resurgenceEnergy")) resurgenceEnergy = JSONTools.ReadInt(data["resurgenceEnergy"]);
		if (data.ContainsKey("nAchieveScore")) nAchieveScore = JSONTools.ReadInt(data["nAchieveScore"]);
		if (data.ContainsKey("bestScore")) bestScore = JSONTools.ReadInt(data["bestScore"]);
		if (data.ContainsKey("bestScoreCharacterId")) bestScoreCharacterId = JSONTools.ReadInt(data["bestScoreCharacterId"]);
		if (data.ContainsKey("bestScoreCharacterTheme")) bestScoreCharacterTheme = JSONTools.ReadInt(data["bestScoreCharacterTheme"]);
		if (data.ContainsKey("endlessBestScore")) endlessBestScore = JSONTools.ReadInt(data["endlessBestScore"]);
		if (data.ContainsKey("activePlayerCharacter")) activePlayerCharacter = JSONTools.ReadInt(data["activePlayerCharacter"]);
		if (data.ContainsKey("nickName")) nickName = JSONTools.ReadString(data["nickName"]);
		if (data.ContainsKey("nHighestGameType")) nHighestGameType = (GameType)JSONTools.ReadInt(data["nHighestGameType"]);
		if (data.ContainsKey("nRCount")) nRCount = JSONTools.ReadInt(data["nRCount"]);
		if (data.ContainsKey("nContinuousDay")) nContinuousDay = JSONTools.ReadInt(data["nContinuousDay"]);
		if (data.ContainsKey("bIsGetDayAward")) bIsGetDayAward = JSONTools.ReadInt(data["bIsGetDayAward"]);
		if (data.ContainsKey("nRefreshDay")) mRefreshDay = JSONTools.ReadInt(data["nRefreshDay"]);
		if (data.ContainsKey("mIsLoading360")) mIsLoading360 = JSONTools.ReadInt(data["mIsLoading360"]);

		IList list = null;
		if (data.ContainsKey("nNotAchieveAwards"))
		{
			list = data["nNotAchieveAwards"] as IList;
			nNotAchieveAwards.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				nNotAchieveAwards.Add(JSONTools.ReadInt(list[i]));
			}
		}
		if (data.ContainsKey("OwnProps"))
		{
			list = data["OwnProps"] as IList;
			for (int i = 0; i < list.Count; i++)
			{
				PropOwnData prop = new PropOwnData(list[i] as Dictionary<string, object>);
				dicOwnPropData[prop.propItemType] = prop;
			}
		}
		if (data.ContainsKey("OwnWeapons"))
		{
			list = data["OwnWeapons"] as IList;
			for (int i = 0; i < list.Count; i++)
			{
				CharacterOwnWeapData weapon = new CharacterOwnWeapData(list[i] as Dictionary<string, object>);
				dicOwnWeaponData[weapon.weaponId] = weapon;
			}
		}
		if (data.ContainsKey("LevelUpProps"))
		{
			Dictionary<string, object> levelUpProps = data["LevelUpProps"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> kv in levelUpProps)
			{
				mLevelUpPropNum[int.Parse(kv.Key)] = JSONTools.ReadInt(kv.Value);
			}
		}
		if (data.ContainsKey("BuyItems"))
		{
			list = data["BuyItems"] as IList;
			for (int i = 0; i < list.Count; i++)
			{
				mBuyItemList.Add(JSONTools.ReadInt(list[i]));
			}
		}
		if (data.ContainsKey("BagItems"))
		{
			list = data["BagItems"] as IList;
			for (int i = 0; i < list.Count && i < mItemDataArr.Length; i++)
			{
				mItemDataArr[i] = new ItemBaseData(list[i] as Dictionary<string, object>);
			}
		}

		Dictionary<string, object> dict = null;
		if (data.ContainsKey("LevelData"))
		{
			dict = data["LevelData"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> kv in dict)
			{
				mLevelDataMgr.FillData(kv.Key, kv.Value as IList);
			}
		}
		if (data.ContainsKey("AchieveData"))
		{
			dict = data["AchieveData"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> kv in dict)
			{
				mAchieveMgr.FillData(kv.Key, kv.Value as IList);
			}
		}
		if (data.ContainsKey("DayTaskData"))
		{
			dict = data["DayTaskData"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> kv in dict)
			{
				mDayTaskDataMgr.FillData(kv.Key, kv.Value as IList);
			}
		}
		if (data.ContainsKey("PrewarPropsData"))
		{
			mPrewarPropsDataMgr.FillData(data["PrewarPropsData"] as IList);
		}
		if (data.ContainsKey("SignInData"))
		{
			mPELRIMEXSignInDataMgr.FillData(data["SignInData"] as Dictionary<string, object>);
		}
		if (data.ContainsKey("TollgateTaskData"))
		{
			mPELRIMEXTollgateTaskDataMgr.FillData(data["TollgateTaskData"] as IList);
		}
	}

	#endregion

	#region currencies and items

	/// <summary>
	/// Adds (or with a negative num takes) one of the currencies. A take that would leave the
	/// balance below 0 is refused and logged; callers check the balance first.
	/// </summary>
	public void AddGameMoney(eItemType type, int num, string reason = "", string extra = "")
	{
		int have = GetMoney(type);
		if (have < 0)
		{
			Debug.LogError("AddGameMoney: not a currency, type = " + type);
			return;
		}
		if (have + num < 0)
		{
			Debug.LogError("AddGameMoney: not enough " + type + ", have " + have + ", change " + num);
			return;
		}

		switch (type)
		{
			case eItemType.ItemType_Coin:
				coinCount = have + num;
				break;
			case eItemType.ItemType_Diamond:
				specialCurrencyCount = have + num;
				break;
			case eItemType.ItemType_Energy:
				mEnergyCount = have + num;
				break;
			case eItemType.ItemType_Resurgence:
				resurgenceEnergy = have + num;
				break;
			case eItemType.ItemType_Award:
				awardCount = have + num;
				break;
		}
	}

	// The balance of a currency, or -1 for a type that is not one.
	int GetMoney(eItemType type)
	{
		switch (type)
		{
			case eItemType.ItemType_Coin:
				return coinCount;
			case eItemType.ItemType_Diamond:
				return specialCurrencyCount;
			case eItemType.ItemType_Energy:
				return energyCount;
			case eItemType.ItemType_Resurgence:
				return resurgenceEnergy;
			case eItemType.ItemType_Award:
				return awardCount;
		}
		return -1;
	}

	/// <summary>
	/// How many of an item (id of the Item table) the player has: the currency balance for a
	/// currency item, the bag count for a bag item, else 0.
	/// </summary>
	public int GetItemNum(int itemId)
	{
		ItemData data = null;
		if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(itemId, out data))
		{
			Debug.LogError("not find item id = " + itemId);
			return 0;
		}

		eItemType type = (eItemType)data.nItemType;
		if (type == eItemType.ItemType_BaseItem)
		{
			int num = 0;
			for (int i = 0; i < mItemDataArr.Length; i++)
			{
				if (mItemDataArr[i].itemID == itemId)
				{
					num += mItemDataArr[i].itemNum;
				}
			}
			return num;
		}
		return Math.Max(0, GetMoney(type));
	}

	/// <summary>
	/// Pays num of an item. Returns false and takes nothing when the player has fewer.
	/// </summary>
	public bool SubItem(int itemId, int num, string reason = "", string extra = "")
	{
		if (GetItemNum(itemId) < num)
		{
			return false;
		}
		AddItem(itemId, -num, reason);
		return true;
	}

	/// <summary>
	/// Gives num of an item of the Item table: currencies go to the wallet, bag items to the bag,
	/// a package or a character item opens its prize (nPropFuctionValue) num times, a character
	/// item also unlocks its character.
	/// </summary>
	public void AddItem(int itemId, int num, string reason)
	{
		ItemData data = null;
		if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(itemId, out data))
		{
			Debug.LogError("not find item id = " + itemId);
			return;
		}

		eItemType type = (eItemType)data.nItemType;
		if (GetMoney(type) >= 0)
		{
			AddGameMoney(type, num, reason);
		}
		else if (type == eItemType.ItemType_BaseItem)
		{
			AddBagItem(itemId, num);
		}
		else if (type == eItemType.ItemType_Package || data.nItemType == (int)ItemDataType.PELRIMEX_CHARACTOR)
		{
			if (data.nItemType == (int)ItemDataType.PELRIMEX_CHARACTOR && num > 0)
			{
				CharacterStats charStats = GameProfile.SharedInstance.GetActiveCharacterForID(ShopConfig.GetCharacterIdByProductid(data.sSDKShopItemID));
				if (charStats != null)
				{
					charStats.unlocked = true;
				}
			}
			for (int n = 0; n < num; n++)
			{
				// A copy: the prize list is shared and the grants below may draw again.
				List<PrizeShowData> prizes = new List<PrizeShowData>(PrizeDataMgrMgr.Instance.GetPrizeInfo(data.nPropFuctionValue));
				foreach (PrizeShowData prize in prizes)
				{
					CommonAddAwardItem(prize.eGoodsType, prize.nGoodsId, prize.nGoodsNum, reason);
				}
			}
		}
		else
		{
			Debug.LogError("AddItem: item " + itemId + " of type " + data.nItemType + " is not kept by the player");
		}
	}

	// Stacks onto the slot holding the item, else takes the first empty slot; a negative num
	// empties slots from the first one on.
	void AddBagItem(int itemId, int num)
	{
		for (int i = 0; i < mItemDataArr.Length && num != 0; i++)
		{
			ItemBaseData slot = mItemDataArr[i];
			if (slot.itemID != itemId)
			{
				continue;
			}
			slot.itemNum += num;
			num = 0;
			if (slot.itemNum <= 0)
			{
				num = slot.itemNum;
				slot.itemNum = 0;
				slot.SetItemID(0);
			}
		}

		if (num > 0)
		{
			for (int i = 0; i < mItemDataArr.Length; i++)
			{
				if (mItemDataArr[i].itemID == 0)
				{
					mItemDataArr[i].SetItemID(itemId);
					mItemDataArr[i].itemNum = num;
					return;
				}
			}
			Debug.LogError("the bag is full, item id = " + itemId);
		}
	}

	public ItemBaseData GetItemBaseData(int thisItemID)
	{
		for (int i = 0; i < mItemDataArr.Length; i++)
		{
			if (mItemDataArr[i].thisItemID == thisItemID)
			{
				return mItemDataArr[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Takes num from one bag slot. Returns true when the slot is empty afterwards.
	/// </summary>
	public bool SubSingItemNum(int thisItemID, int num)
	{
		ItemBaseData slot = GetItemBaseData(thisItemID);
		if (slot == null)
		{
			return false;
		}
		slot.itemNum -= num;
		if (slot.itemNum <= 0)
		{
			slot.itemNum = 0;
			slot.SetItemID(0);
			return true;
		}
		return false;
	}

	public bool bIsFirstBuyItem(int itemId)
	{
		return !mBuyItemList.Contains(itemId);
	}

	public void AddItem2BuyList(int itemId)
	{
		if (!mBuyItemList.Contains(itemId))
		{
			mBuyItemList.Add(itemId);
		}
	}

	/// <summary>
	/// Delivers a paid product (SDK shop item id): what its Item row gives, with the first-buy
	/// amount on the first purchase, and saves the profile.
	/// </summary>
	public void AddSDKSuccessItem(string productId)
	{
		ItemData data = null;
		if (!LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(productId, out data))
		{
			Debug.LogError("not find shop item id = " + productId);
			return;
		}

		if (data.nItemType == (int)eItemType.ItemType_Package || data.nItemType == (int)ItemDataType.PELRIMEX_CHARACTOR)
		{
			AddItem(data.nItemID, 1, productId);
		}
		else
		{
			int num = data.nPropFuctionValue;
			if (bIsFirstBuyItem(data.nItemID) && data.nFirstBuyFucntionValue > 0)
			{
				num = data.nFirstBuyFucntionValue;
			}
			AddItem(data.nItemID, num, productId);
		}
		AddItem2BuyList(data.nItemID);
		GameProfile.SharedInstance.Serialize();
	}

	/// <summary>
	/// Gives a prize entry (prize table, lottery, mail, rewards).
	/// </summary>
	public void CommonAddAwardItem(PrizeGoodsType type, int goodsId, int num, string reason = "")
	{
		switch (type)
		{
			case PrizeGoodsType.PrizeGoods_Item:
				AddItem(goodsId, num, reason);
				break;
			case PrizeGoodsType.PrizeGoods_Prop:
				ChangePropsCount(goodsId, num);
				break;
			case PrizeGoodsType.PrizeGoods_LevelUp_Prop:
				AddLevelUpPropCount(goodsId, num);
				break;
			case PrizeGoodsType.PrizeGoods_LimitCharacter_Prop:
				AddLimitCharacter(goodsId, num);
				break;
			case PrizeGoodsType.PrizeGoods_NameTag:
				{
					LoadConfigMgr.Instance.LoadCharacterNameTag();
					CharacterNameTagConfigData config = null;
					if (LoadConfigMgr.Instance.mCharacterNameTagConfigData.TryGetValue(goodsId, out config))
					{
						CharacterStats charStats = GameProfile.SharedInstance.GetActiveCharacterForID(config.nCharacterId);
						if (charStats != null)
						{
							charStats.ownNameBrandNum += num;
						}
					}
					else
					{
						Debug.LogError("not find name tag id = " + goodsId);
					}
				}
				break;
			case PrizeGoodsType.PrizeGoods_Character_Theme:
				CharacterThemeData.Instance.addCharacterThemeData(goodsId, num);
				break;
			default:
				Debug.LogError("CommonAddAwardItem: goods type " + type + " is not kept by the player, id = " + goodsId);
				break;
		}
	}

	// Lends a locked character for num times the prop's limit_Time seconds of server time, or
	// lengthens a running loan.
	void AddLimitCharacter(int propId, int num)
	{
		LoadConfigMgr.Instance.LoadLimitCharacterConfig();
		LimitCharacterPropConfigData config = null;
		if (!LoadConfigMgr.Instance.mLimitCharacterPropConfigData.TryGetValue(propId, out config))
		{
			Debug.LogError("not find limit character prop id = " + propId);
			return;
		}
		CharacterStats charStats = GameProfile.SharedInstance.GetActiveCharacterForID(config.nCharacterId);
		if (charStats == null || charStats.unlocked)
		{
			return;
		}

		uint start = ISingleton<ServerTime>.Instance.currentTimeStamp;
		if (charStats.limited && charStats._limitEndTime > start)
		{
			start = charStats._limitEndTime;
		}
		else
		{
			ISingleton<ServerTime>.Instance.numToCheckLimitCharacter++;
		}
		charStats.MarkedAsLimited((int)(start + (uint)(config.limit_Time * num)), false);
	}

	public void AddCommonEntityAward(int awardID, PrizeGoodsType type, string strName, int num)
	{
		mEntityAwardMgr.AddCommonEntityAward(awardID, type, strName, num);
	}

	public void ChangePropsCount(int propId, int count)
	{
		mPrewarPropsDataMgr.ChangePropsCount(propId, count);
	}

	public void AddLevelUpPropCount(int propId, int count)
	{
		if (mLevelUpPropNum.ContainsKey(propId))
		{
			mLevelUpPropNum[propId] += count;
		}
		else
		{
			mLevelUpPropNum.Add(propId, count);
		}
	}

	public int GetLevelPropCount(int propId)
	{
		int count = 0;
		mLevelUpPropNum.TryGetValue(propId, out count);
		return count;
	}

	public void AddOwnWeapon(int weaponId, int weaponLeve)
	{
		dicOwnWeaponData[weaponId] = new CharacterOwnWeapData(weaponId, weaponLeve);
	}

	#endregion

	#region runs, tasks and days

	/// <summary>
	/// Records a finished run: the best score with the character and theme that made it, and the
	/// run's score and coins for the achievements.
	/// </summary>
	public void UpdateRunResult(int score, int coins = 0)
	{
		if (score > bestScore)
		{
			bestScore = score;
			bestScoreCharacterId = activePlayerCharacter;
			bestScoreCharacterTheme = CharacterThemeData.Instance.currentThemeId;
		}

		AddAchieveCount(eAchievementType.eAchievementType_SingGameScoreCount, score);
		AddAchieveCount(eAchievementType.eAchievementType_GetScoreCount, score, true);
		if (coins > 0)
		{
			AddAchieveCount(eAchievementType.eAchievementType_SingGameCoinCount, coins);
			AddAchieveCount(eAchievementType.eAchievementType_GetCoinCount, coins, true);
		}
	}

	/// <summary>
	/// isAddUp false keeps the larger count (a record), true adds to it (a total).
	/// </summary>
	public void AddAchieveCount(eAchievementType type, int count, bool isAddUp = false)
	{
		mAchieveMgr.AddAchieveCount(type, count, isAddUp);
	}

	public int GetReceiveAchieveNum()
	{
		return mAchieveMgr.GetReceiveTaskNum();
	}

	public int GetReceiveDayTaskNum()
	{
		return mDayTaskDataMgr.GetReceiveTaskNum();
	}

	public int GetReceiveTollgateTaskNum()
	{
		return mPELRIMEXTollgateTaskDataMgr.GetReceiveTaskNum();
	}

	public void UpdateTollgateTaskData()
	{
		mPELRIMEXTollgateTaskDataMgr.UpdateTollgateTaskData();
	}

	public void LoadServerTimeData(PELRIMEXSignInDataMgr.CB_SYNC_SERVERTIME callback)
	{
		mPELRIMEXSignInDataMgr.LoadServerTimeData(callback);
	}

	/// <summary>
	/// Runs once per day of the synced server time (days counted from GameController's
	/// initialTimestamp, like the sign-in): new daily tasks, the login streak goes on (or restarts
	/// after a missed day or past the last award), today's login award becomes claimable.
	/// </summary>
	public void RefreshDayData()
	{
		int today = (PlayerInfoDataMgr.Instance.SynchroServerTime - GameController.SharedInstance.initialTimestamp) / 86400;
		if (today == mRefreshDay)
		{
			return;
		}

		LoadConfigMgr.Instance.LoadDicDayTaskData();
		mDayTaskDataMgr.RefreshData();

		LoadConfigMgr.Instance.LoadDicDayAwardData();
		nContinuousDay = (today == mRefreshDay + 1) ? nContinuousDay + 1 : 1;
		if (nContinuousDay > LoadConfigMgr.Instance.mDicDayAwardData.Count)
		{
			nContinuousDay = 1;
		}
		bIsGetDayAward = 0;
		mRefreshDay = today;

		GameProfile.SharedInstance.Serialize();
	}

	/// <summary>
	/// The 360 login gift is taken once; no config table names what it holds, so only the mark is
	/// kept.
	/// </summary>
	public void Add360LoadingAward()
	{
		if (mIsLoading360 == 1)
		{
			return;
		}
		mIsLoading360 = 1;
		GameProfile.SharedInstance.Serialize();
	}

	#endregion
}
