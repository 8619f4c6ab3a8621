using System.Collections.Generic;

/// <summary>
/// One playable character of the profile, built from its row of the CharacterInitData table. Only
/// the player's state (level, bought, time limit, weapon, name tags) is saved; everything else is
/// read from the table again on load.
/// </summary>
public class CharacterStats
{
	// identity
	public int characterId;
	public string displayName = string.Empty;
	public string strPath = string.Empty;
	public int profileImageId;
	public string strCharactersIntro = string.Empty;
	public int nSound;
	public bool mIsShow;

	// unlock
	public bool unlocked;
	public int unlockCost;
	public int unLockCostItem;
	public int nameBrandNum;
	public int ownNameBrandNum;
	public string strPrizeActive = string.Empty;

	// time-limited use; _limitEndTime is a server time stamp in seconds
	public bool limited;
	public uint _limitEndTime;

	// level and attributes; percents are in hundredths of a percent (1500 = 15%)
	public int leve = 1;
	public int maxLeve;
	public int initHp;
	public float maxhp;
	public int initCoinPercent;
	public float maxCoinPercent;
	public int initScorePercent;
	public float maxScorePercent;
	public int initSprintAddRate;
	public int addCoinPercent;
	public int addScorePercent;
	public int weaponId;

	// spell -> character level that opens it
	public Dictionary<CHARACTER_SPELLS_TYPE, int> spellsData = new Dictionary<CHARACTER_SPELLS_TYPE, int>();

	public CharacterStats(CharacterInitData data)
	{
		characterId = data.nCharID;
		unlocked = data.nUnLock == 1;
		weaponId = data.nInitWeapId;
		SetConfigData(data);
		UpdateCharacterData();
	}

	/// <summary>
	/// Restores a saved character. An id missing from the table keeps only the saved values.
	/// </summary>
	public CharacterStats(Dictionary<string, object> data)
	{
		if (data.ContainsKey("characterId"))
		{
			characterId = JSONTools.ReadInt(data["characterId"]);
		}

		LoadConfigMgr.Instance.LoadCharacterInitConfig();
		CharacterInitData config = null;
		if (LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(characterId, out config))
		{
			weaponId = config.nInitWeapId;
			SetConfigData(config);
		}

		if (data.ContainsKey("leve"))
		{
			leve = JSONTools.ReadInt(data["leve"]);
		}
		if (data.ContainsKey("unlocked"))
		{
			unlocked = JSONTools.ReadInt(data["unlocked"]) == 1;
		}
		if (data.ContainsKey("limited"))
		{
			limited = JSONTools.ReadInt(data["limited"]) == 1;
		}
		if (data.ContainsKey("limitEndTime"))
		{
			_limitEndTime = JSONTools.ReadUInt(data["limitEndTime"]);
		}
		if (data.ContainsKey("weaponId"))
		{
			weaponId = JSONTools.ReadInt(data["weaponId"]);
		}
		if (data.ContainsKey("ownNameBrandNum"))
		{
			ownNameBrandNum = JSONTools.ReadInt(data["ownNameBrandNum"]);
		}
		UpdateCharacterData();
	}

	void SetConfigData(CharacterInitData data)
	{
		displayName = data.characterName;
		strPath = data.strLoadPath;
		profileImageId = data.nRankingHeadID;
		strCharactersIntro = data.strCharactersIntro;
		nSound = data.nSound;
		mIsShow = data.mIsShow;

		// The first unlock entry is the price: the item that pays and how many of it.
		if (data.nUnLockCostTypeNum > 0)
		{
			unLockCostItem = data.nUnLockType[0];
			unlockCost = data.nUnLockCost[0];
		}
		nameBrandNum = data.nNameBrandNum;

		maxLeve = data.nMaxLeve;
		initHp = data.nInitHp;
		maxhp = data.nFinalHp;
		initCoinPercent = data.nInitCoinAdd;
		maxCoinPercent = data.nFinalCoinAdd;
		initScorePercent = data.nInitScoreAdd;
		maxScorePercent = data.nFinalScoreAdd;
		initSprintAddRate = data.nInitSprintAddRate;

		spellsData = data.nSpellsData != null ? data.nSpellsData : new Dictionary<CHARACTER_SPELLS_TYPE, int>();
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("characterId", characterId);
		dict.Add("leve", leve);
		dict.Add("unlocked", unlocked ? 1 : 0);
		dict.Add("limited", limited ? 1 : 0);
		dict.Add("limitEndTime", (long)_limitEndTime);
		dict.Add("weaponId", weaponId);
		dict.Add("ownNameBrandNum", ownNameBrandNum);
		return dict;
	}

	/// <summary>
	/// Coin and score bonus of the current level: the initial value plus the level's row of the
	/// UpLeveCharacterProperty table.
	/// </summary>
	public void UpdateCharacterData()
	{
		addCoinPercent = initCoinPercent;
		addScorePercent = initScorePercent;

		LoadConfigMgr.Instance.LoadCharacterUpData();
		UpLeveCharacterPropertyData upData = null;
		if (LoadConfigMgr.Instance.mDicUpCharaterAddPropertyData.TryGetValue(leve, out upData))
		{
			addCoinPercent += upData.nCoinAdd;
			addScorePercent += upData.nScoreAdd;
		}
	}

	/// <summary>
	/// True when the character has the spell and has reached the level that opens it.
	/// </summary>
	public bool IsOwnSpells(CHARACTER_SPELLS_TYPE type)
	{
		int openLeve = 0;
		if (spellsData.TryGetValue(type, out openLeve))
		{
			return leve >= openLeve;
		}
		return false;
	}

	/// <summary>
	/// Lends the character until endTime (server seconds); bSave writes the profile at once.
	/// </summary>
	public void MarkedAsLimited(int endTime, bool bSave)
	{
		limited = true;
		_limitEndTime = (uint)endTime;
		if (bSave)
		{
			GameProfile.SharedInstance.Serialize();
		}
	}

	public void MarkedAsNotLimited()
	{
		limited = false;
		_limitEndTime = 0;
	}
}
