using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Root of the save game: the player (Player), the characters (one per row of CharacterInitData),
/// settings, guide flags and small caches. SharedInstance loads it on first use from
/// persistentDataPath; a missing or rejected file gives a new player from the config tables.
/// Serialize writes it back. The level ranks are kept in a file of their own
/// (SerializeGameLeveRank), the won real prizes in EntityAwardMgr's.
/// </summary>
public class GameProfile
{
	private const string g_SaveFileName = "GameProfile.txt";
	private const string g_LeveRankFileName = "GameLeveRank.txt";

	static GameProfile sharedInstance = null;

	public static GameProfile SharedInstance
	{
		get
		{
			if (sharedInstance == null)
			{
				// Set before loading, so code reached during the load finds this instance.
				sharedInstance = new GameProfile();
				sharedInstance.Deserialize();
			}
			return sharedInstance;
		}
	}

	/// <summary>
	/// App key sent with every statistics event.
	/// </summary>
	public static string appkey
	{
		get { return GlobalConfig.Get_UMENG_APP_KEY; }
	}

	public PlayerStats Player;
	public List<CharacterStats> Characters = new List<CharacterStats>();

	/// <summary>
	/// Highest level passed; 0 before the first.
	/// </summary>
	public int CurrentLevelID;

	// settings
	public float MusicVolume = 1f;
	public float SoundVolume = 1f;
	public bool IsAllowSpawnPlayerParticleEffect = true;
	public bool ShowTutorial = true;
	public bool ShowMineTutorial = true;

	// newbie guides still to show (true) or already seen
	public bool IsBossNewbieGuide = true;
	public bool IsTiTongNewbieGuide = true;
	public bool IsFatWomanNewbieGuide = true;
	public bool IsTearCardNewbieGuide = true;
	public bool IsGuideBullComplete = false;
	public bool bIsGuideJumpFromBull = false;

	public bool HasBoughtRevive = false;

	// contact details for real prizes, and the server account
	public string userName = string.Empty;
	public string userPhone = string.Empty;
	public string userAddress = string.Empty;
	public string serverUID = string.Empty;

	public string lotteryVersion = string.Empty;
	public int MyEndlessRank;
	public int EndlessHighestCharId;
	public FlipBookData mlocalDropBookData = new FlipBookData();

	/// <summary>
	/// Seconds the quiz board waits for an answer.
	/// </summary>
	public float QuizBoardClodDown = 10f;

	// Run speed at which a boss's throws fly fastest (BossBehaviour), and the seconds a picked-up
	// shield shows on the prop bar.
	private const float g_MaxSpeed = 30f;
	private const float g_ShieldDuration = 10f;

	// super gift id -> times bought
	public Dictionary<int, int> superGiftBoughtTime = new Dictionary<int, int>();

	/// <summary>
	/// Raised with the super gift id when a gift reaches its purchase limit.
	/// </summary>
	public event Action<int> OnSuperGiftBoughtTimeOverLimitTime;

	#region characters

	/// <summary>
	/// The character in use, or the first one when the saved id is not in the list.
	/// </summary>
	public CharacterStats GetActiveCharacter()
	{
		CharacterStats charStats = GetActiveCharacterForID(Player.activePlayerCharacter);
		if (charStats == null && Characters.Count > 0)
		{
			charStats = Characters[0];
		}
		return charStats;
	}

	/// <summary>
	/// The character with this id, or null.
	/// </summary>
	public CharacterStats GetActiveCharacterForID(int charId)
	{
		return Characters.Find(data => data.characterId == charId);
	}

	public bool IsCharacterIDLegal(int charId)
	{
		return GetActiveCharacterForID(charId) != null;
	}

	public bool IsCharacterBuyed(int charId)
	{
		CharacterStats charStats = GetActiveCharacterForID(charId);
		return charStats != null && charStats.unlocked;
	}

	public int GetOwnCharacterNum()
	{
		int num = 0;
		foreach (CharacterStats charStats in Characters)
		{
			if (charStats.unlocked)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// A random character other than the player's, for a rival runner.
	/// </summary>
	public CharacterStats GetRandomNPCCharacter()
	{
		List<CharacterStats> others = Characters.FindAll(data => data.characterId != Player.activePlayerCharacter);
		if (others.Count == 0)
		{
			others = Characters;
		}
		return others[UnityEngine.Random.Range(0, others.Count)];
	}

	/// <summary>
	/// CHARACTER_SEX of the character in use (0 when unknown).
	/// </summary>
	public int GetActivePlayerCharacterSex()
	{
		CharacterInitData config = null;
		if (LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(Player.activePlayerCharacter, out config))
		{
			return config.nSex;
		}
		return 0;
	}

	/// <summary>
	/// Ends a character's loan. A loaned character that was in use gives way to the default one.
	/// </summary>
	public void RemoveLimitCharacter(int charId)
	{
		CharacterStats charStats = GetActiveCharacterForID(charId);
		if (charStats == null)
		{
			return;
		}
		charStats.MarkedAsNotLimited();
		if (!charStats.unlocked && Player.activePlayerCharacter == charId)
		{
			Player.activePlayerCharacter = GetDefaultCharacterId();
			CharacterThemeData.Instance.currentThemeId = 0;
		}
		Serialize();
	}

	// The first bought character, else the first one.
	int GetDefaultCharacterId()
	{
		CharacterStats charStats = Characters.Find(data => data.unlocked);
		if (charStats == null && Characters.Count > 0)
		{
			charStats = Characters[0];
		}
		return charStats != null ? charStats.characterId : 0;
	}

	#endregion

	#region super gifts

	public void AddSuperGiftBoughtTime(int superGiftId)
	{
		int times = 0;
		superGiftBoughtTime.TryGetValue(superGiftId, out times);
		superGiftBoughtTime[superGiftId] = times + 1;

		if (BoughtEnoughSuperGiftTimes(superGiftId) && OnSuperGiftBoughtTimeOverLimitTime != null)
		{
			OnSuperGiftBoughtTimeOverLimitTime(superGiftId);
		}
	}

	/// <summary>
	/// Counts a purchase of the gifts that hold the character's pack (the prize of its shop item).
	/// </summary>
	public void AddSuperGiftBoughtTimeByCharacterId(int charId)
	{
		ItemData itemData = null;
		if (!LoadConfigMgr.Instance.mDicItemDataSDKKey.TryGetValue(ShopConfig.GetProductIdByCharacterId(charId), out itemData))
		{
			return;
		}
		foreach (KeyValuePair<int, SuperGiftConfigData> item in LoadConfigMgr.Instance.mDicSuperGiftData)
		{
			if (item.Value.nAwardID == itemData.nPropFuctionValue)
			{
				AddSuperGiftBoughtTime(item.Value.SuperGiftId);
			}
		}
	}

	/// <summary>
	/// True when a gift with a purchase limit has been bought that many times.
	/// </summary>
	public bool BoughtEnoughSuperGiftTimes(int superGiftId)
	{
		SuperGiftConfigData config = null;
		if (!LoadConfigMgr.Instance.mDicSuperGiftData.TryGetValue(superGiftId, out config) || config.limit_time <= 0)
		{
			return false;
		}
		int times = 0;
		superGiftBoughtTime.TryGetValue(superGiftId, out times);
		return times >= config.limit_time;
	}

	#endregion

	#region run tuning

	public float GetMaxSpeed()
	{
		return g_MaxSpeed;
	}

	public float GetShieldDurationBoost()
	{
		return g_ShieldDuration;
	}

	/// <summary>
	/// Boss-fight bonus for the seconds played, from the PlayBossTimeScoreAdd table.
	/// </summary>
	public int GetPlayBossAddScore(int playTime)
	{
		LoadConfigMgr.Instance.LoadDicBossTimeScoreAddConfigData();
		foreach (BossTimeScoreAdd data in LoadConfigMgr.Instance.mBossTimeScoreAddConfigData.Values)
		{
			if (playTime >= data.minRange && playTime <= data.maxRange)
			{
				return data.scoreAdd;
			}
		}
		return 0;
	}

	#endregion

	#region save and load

	public void Serialize()
	{
		Dictionary<string, object> profile = new Dictionary<string, object>();
		profile.Add("CurrentLevelID", CurrentLevelID);
		profile.Add("MusicVolume", (double)MusicVolume);
		profile.Add("SoundVolume", (double)SoundVolume);
		profile.Add("IsAllowSpawnPlayerParticleEffect", IsAllowSpawnPlayerParticleEffect ? 1 : 0);
		profile.Add("ShowTutorial", ShowTutorial ? 1 : 0);
		profile.Add("ShowMineTutorial", ShowMineTutorial ? 1 : 0);
		profile.Add("IsBossNewbieGuide", IsBossNewbieGuide ? 1 : 0);
		profile.Add("IsTiTongNewbieGuide", IsTiTongNewbieGuide ? 1 : 0);
		profile.Add("IsFatWomanNewbieGuide", IsFatWomanNewbieGuide ? 1 : 0);
		profile.Add("IsTearCardNewbieGuide", IsTearCardNewbieGuide ? 1 : 0);
		profile.Add("IsGuideBullComplete", IsGuideBullComplete ? 1 : 0);
		profile.Add("bIsGuideJumpFromBull", bIsGuideJumpFromBull ? 1 : 0);
		profile.Add("HasBoughtRevive", HasBoughtRevive ? 1 : 0);
		profile.Add("userName", userName);
		profile.Add("userPhone", userPhone);
		profile.Add("userAddress", userAddress);
		profile.Add("serverUID", serverUID);
		profile.Add("lotteryVersion", lotteryVersion);
		profile.Add("MyEndlessRank", MyEndlessRank);
		profile.Add("EndlessHighestCharId", EndlessHighestCharId);

		Dictionary<string, object> gifts = new Dictionary<string, object>();
		foreach (KeyValuePair<int, int> kv in superGiftBoughtTime)
		{
			gifts.Add(kv.Key.ToString(), kv.Value);
		}
		profile.Add("superGiftBoughtTime", gifts);

		List<object> characters = new List<object>();
		foreach (CharacterStats charStats in Characters)
		{
			characters.Add(charStats.ToDict());
		}

		Dictionary<string, object> root = new Dictionary<string, object>();
		root.Add("profile", profile);
		root.Add("player", Player.ToDict());
		root.Add("characters", characters);
		root.Add("theme", CharacterThemeData.Instance.ToDict());
		root.Add("propLeve", new Dictionary<string, object>(PropDataMgr.Instance.SavePropData()));
		root.Add("propTip", new Dictionary<string, object>(PropDataMgr.Instance.SaveTipPropData()));
		root.Add("shopPropLeve", new Dictionary<string, object>(PELRIMEXShopDataMgr.Instance.SavePropData()));

		WriteFile(g_SaveFileName, root);
	}

	/// <summary>
	/// Writes the level leaderboards, the player's own level records and the rank ranges.
	/// </summary>
	public void SerializeGameLeveRank()
	{
		GameLeveDataMgr leveMgr = Player.mGameLeveMgr;
		Dictionary<string, object> root = new Dictionary<string, object>();
		root.Add("LeveRank", leveMgr.SaveData());
		root.Add("MyLeveRank", leveMgr.SaveMyRankData());
		root.Add("LevelRankRange", leveMgr.SaveLevelRankRangeData());
		root.Add("EndlessRankRange", leveMgr.SaveEndlessRankRangeData());

		WriteFile(g_LeveRankFileName, root);
	}

	public void SerializeCommonEntityAward()
	{
		Player.mEntityAwardMgr.SerializeCommonEntityAward();
	}

	void Deserialize()
	{
		LoadConfigData();

		Player = new PlayerStats();
		Dictionary<string, object> root = ReadFile(g_SaveFileName);
		if (root == null)
		{
			NewProfile();
		}
		else
		{
			FillData(root);
		}

		DeserializeGameLeveRank();
		Player.mEntityAwardMgr.DeserializeCommonEntityAward();
	}

	// The tables a profile is built from; each loads once.
	void LoadConfigData()
	{
		LoadConfigMgr cfg = LoadConfigMgr.Instance;
		cfg.LoadItemData();
		cfg.LoadPropLeveUpConfigData();
		cfg.LoadCharacterInitConfig();
		cfg.LoadCharacterUpData();
		cfg.LoadAchievementConfigData();
		cfg.LoadAchievementAwardConfigData();
		cfg.LoadDicDayAwardData();
		cfg.LoadDicDayTaskData();
		cfg.LoadFbConfigData();
		cfg.LoadTgTaskConfigData();
		cfg.LoadPrewarPropConfigData();
		cfg.LoadPropEffectsConfigData();
		cfg.LoadSignInBasicRewardData();
		cfg.LoadSignInAccumulateRewardData();
		cfg.LoadSuperGiftData();
		cfg.LoadPrizeConfigData();
		cfg.LoadLevelUpPropConfig();
		cfg.LoadLimitCharacterConfig();
		cfg.LoadCharacterNameTag();
		cfg.LoadCharacterThemeConfig();
	}

	// A new player: the config's characters, the first bought one in use, no theme, full energy.
	void NewProfile()
	{
		Player.Init();
		CharacterThemeData.Instance.Init();

		Characters.Clear();
		foreach (CharacterInitData config in SortedCharacterConfig())
		{
			Characters.Add(new CharacterStats(config));
		}
		Player.activePlayerCharacter = GetDefaultCharacterId();
	}

	void FillData(Dictionary<string, object> root)
	{
		Dictionary<string, object> profile = root.ContainsKey("profile") ? root["profile"] as Dictionary<string, object> : new Dictionary<string, object>();
		if (profile.ContainsKey("CurrentLevelID")) CurrentLevelID = JSONTools.ReadInt(profile["CurrentLevelID"]);
		if (profile.ContainsKey("MusicVolume")) MusicVolume = Convert.ToSingle(profile["MusicVolume"]);
		if (profile.ContainsKey("SoundVolume")) SoundVolume = Convert.ToSingle(profile["SoundVolume"]);
		if (profile.ContainsKey("IsAllowSpawnPlayerParticleEffect")) IsAllowSpawnPlayerParticleEffect = JSONTools.ReadInt(profile["IsAllowSpawnPlayerParticleEffect"]) == 1;
		if (profile.ContainsKey("ShowTutorial")) ShowTutorial = JSONTools.ReadInt(profile["ShowTutorial"]) == 1;
		if (profile.ContainsKey("ShowMineTutorial")) ShowMineTutorial = JSONTools.ReadInt(profile["ShowMineTutorial"]) == 1;
		if (profile.ContainsKey("IsBossNewbieGuide")) IsBossNewbieGuide = JSONTools.ReadInt(profile["IsBossNewbieGuide"]) == 1;
		if (profile.ContainsKey("IsTiTongNewbieGuide")) IsTiTongNewbieGuide = JSONTools.ReadInt(profile["IsTiTongNewbieGuide"]) == 1;
		if (profile.ContainsKey("IsFatWomanNewbieGuide")) IsFatWomanNewbieGuide = JSONTools.ReadInt(profile["IsFatWomanNewbieGuide"]) == 1;
		if (profile.ContainsKey("IsTearCardNewbieGuide")) IsTearCardNewbieGuide = JSONTools.ReadInt(profile["IsTearCardNewbieGuide"]) == 1;
		if (profile.ContainsKey("IsGuideBullComplete")) IsGuideBullComplete = JSONTools.ReadInt(profile["IsGuideBullComplete"]) == 1;
		if (profile.ContainsKey("bIsGuideJumpFromBull")) bIsGuideJumpFromBull = JSONTools.ReadInt(profile["bIsGuideJumpFromBull"]) == 1;
		if (profile.ContainsKey("HasBoughtRevive")) HasBoughtRevive = JSONTools.ReadInt(profile["HasBoughtRevive"]) == 1;
		if (profile.ContainsKey("userName")) userName = JSONTools.ReadString(profile["userName"]);
		if (profile.ContainsKey("userPhone")) userPhone = JSONTools.ReadString(profile["userPhone"]);
		if (profile.ContainsKey("userAddress")) userAddress = JSONTools.ReadString(profile["userAddress"]);
		if (profile.ContainsKey("serverUID")) serverUID = JSONTools.ReadString(profile["serverUID"]);
		if (profile.ContainsKey("lotteryVersion")) lotteryVersion = JSONTools.ReadString(profile["lotteryVersion"]);
		if (profile.ContainsKey("MyEndlessRank")) MyEndlessRank = JSONTools.ReadInt(profile["MyEndlessRank"]);
		if (profile.ContainsKey("EndlessHighestCharId")) EndlessHighestCharId = JSONTools.ReadInt(profile["EndlessHighestCharId"]);
		if (profile.ContainsKey("superGiftBoughtTime"))
		{
			Dictionary<string, object> gifts = profile["superGiftBoughtTime"] as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> kv in gifts)
			{
				superGiftBoughtTime[int.Parse(kv.Key)] = JSONTools.ReadInt(kv.Value);
			}
		}

		if (root.ContainsKey("player"))
		{
			Player.FillData(root["player"] as Dictionary<string, object>);
		}
		else
		{
			Player.Init();
		}

		// One character per config row; a saved one keeps its state.
		Dictionary<int, Dictionary<string, object>> saved = new Dictionary<int, Dictionary<string, object>>();
		if (root.ContainsKey("characters"))
		{
			foreach (object item in root["characters"] as IList)
			{
				Dictionary<string, object> dict = item as Dictionary<string, object>;
				saved[JSONTools.ReadInt(dict["characterId"])] = dict;
			}
		}
		Characters.Clear();
		foreach (CharacterInitData config in SortedCharacterConfig())
		{
			Dictionary<string, object> dict = null;
			Characters.Add(saved.TryGetValue(config.nCharID, out dict) ? new CharacterStats(dict) : new CharacterStats(config));
		}
		if (GetActiveCharacterForID(Player.activePlayerCharacter) == null)
		{
			Player.activePlayerCharacter = GetDefaultCharacterId();
		}

		CharacterThemeData.Instance.Init();
		if (root.ContainsKey("theme"))
		{
			CharacterThemeData.Instance.FillData(root["theme"] as Dictionary<string, object>);
		}
		if (root.ContainsKey("propLeve"))
		{
			PropDataMgr.Instance.LoadPropData(root["propLeve"] as Dictionary<string, object>);
		}
		if (root.ContainsKey("propTip"))
		{
			PropDataMgr.Instance.LoadTipPropData(root["propTip"] as Dictionary<string, object>);
		}
		if (root.ContainsKey("shopPropLeve"))
		{
			PELRIMEXShopDataMgr.Instance.LoadPropData(root["shopPropLeve"] as Dictionary<string, object>);
		}
	}

	// CharacterInitData rows in their "sort" order (table order among equals).
	List<CharacterInitData> SortedCharacterConfig()
	{
		List<CharacterInitData> list = new List<CharacterInitData>(LoadConfigMgr.Instance.mDicCharaterInitData.Values);
		List<CharacterInitData> sorted = new List<CharacterInitData>();
		foreach (CharacterInitData data in list)
		{
			int index = sorted.FindIndex(item => item.nSortID > data.nSortID);
			sorted.Insert(index < 0 ? sorted.Count : index, data);
		}
		return sorted;
	}

	// The level ranks come from their own file; without one, GameLeveDataMgr starts from its
	// config (ToDic with no data).
	void DeserializeGameLeveRank()
	{
		GameLeveDataMgr leveMgr = Player.mGameLeveMgr;
		Dictionary<string, object> root = ReadFile(g_LeveRankFileName);
		if (root == null)
		{
			leveMgr.ToDic(null);
			return;
		}
		leveMgr.ToDic(root.ContainsKey("LeveRank") ? root["LeveRank"] as Dictionary<string, object> : null);
		if (root.ContainsKey("MyLeveRank"))
		{
			leveMgr.MyRankToDict(root["MyLeveRank"] as Dictionary<string, object>);
		}
		if (root.ContainsKey("LevelRankRange"))
		{
			leveMgr.LevelRankRangeToDict(root["LevelRankRange"] as Dictionary<string, object>);
		}
		if (root.ContainsKey("EndlessRankRange"))
		{
			leveMgr.EndlessRankRangeDataToDict(root["EndlessRankRange"] as Dictionary<string, object>);
		}
	}

	string GetFullSaveFilePath(string strPath)
	{
		return Application.persistentDataPath + Path.DirectorySeparatorChar + strPath;
	}

	void WriteFile(string fileName, Dictionary<string, object> root)
	{
		string json = Json.Serialize(SaveLoad.Save(root));
		try
		{
			using (StreamWriter writer = File.CreateText(GetFullSaveFilePath(fileName)))
			{
				writer.WriteLine(json);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("save " + fileName + " failed: " + e.Message);
		}
	}

	// The saved data, or null when the file is missing or SaveLoad rejects it.
	Dictionary<string, object> ReadFile(string fileName)
	{
		string path = GetFullSaveFilePath(fileName);
		if (!File.Exists(path))
		{
			return null;
		}
		Dictionary<string, object> loadedData = Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object>;
		if (!SaveLoad.Load(loadedData))
		{
			Debug.LogError(fileName + " is rejected, starting anew");
			return null;
		}
		return loadedData["data"] as Dictionary<string, object>;
	}

	#endregion
}
