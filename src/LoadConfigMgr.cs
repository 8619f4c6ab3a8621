/*
 * Reads the game's configuration tables into in-memory collections on one shared instance. Most
 * public Load methods skip a table that is already loaded; otherwise they hand a row handler to
 * ReaderCSVMgr.ReadCSV along with the table name. Each handler turns one CSVNode into a record. It
 * converts cells through GetInit and GetFloat, splits packed cells on ';', '-', '|' or '%', and
 * stores the record under an ID column. Nothing loads on demand, so callers must run the matching
 * Load method before reading a collection. LoadPackageRoadDataConfigData parses a Resources text
 * asset instead, and GetBossResultConfigDataByScore searches loaded boss grades by score.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every table is a public field that callers read directly, and each collection starts empty until
/// its Load method fills it. Loaders guard against rereading in three ways: a private flag set
/// before the read, a check that the collection is already non-empty, or no guard at all, in which
/// case the collection is cleared and the file reread on each call. On repeated keys, most handlers
/// keep the first row silently, a few log and drop the repeat, some call Add and throw, the level
/// task table lets the last row win, and the two lists keep every row.
/// </summary>
public class LoadConfigMgr
{
    /// <summary>
    /// Backing field for Instance; it stays null until the first access.
    /// </summary>
    static LoadConfigMgr instance = null;

    public static LoadConfigMgr Instance
    {
        get
        {
            // The first caller creates the object and every later caller receives the same one, so
            // every table loaded through Instance is shared by all its users.
            if (null == instance)
            {
                instance = new LoadConfigMgr();
            }
            return instance;
        }
       
    }

    /// <summary>
    /// Load-once flags. Each is set to true before its table is read, so a later call skips the
    /// read even when the file yielded no rows. No code in this class sets them back to false, so
    /// these tables are never reloaded through their Load methods.
    /// </summary>
    private bool mIsLoadDicItemData = false;
    private bool mIsLoadPropUpLeveData = false;
    private bool mIsLoadWeaponInitData = false;
    private bool mIsLoadCharaterInitData = false;
    private bool mIsLoadCharacterSpellsData = false;
    private bool mIsSoundConfigData = false;
    private bool mIsPrewarPropConfigData = false;
    private bool mIsPropEffectsConfigData = false;
    private bool mIsSignInBasicRewardData = false;
    private bool mIsSignInAccumulateRewardData = false;
    private bool mIsPrizeConfigData = false;
    private bool mIsLoadcAchievementConfigData = false;
    private bool mIsLoadcAchievementAwardConfigData = false;
    private bool mIsLoadDayTaskConfigData = false;
    private bool mIsLoadTrackPathConfigData = false;
    private bool mIsLoadBossTrackPathConfigData = false;
    private bool mIsLoadFbConfigData = false;
    private bool mIsLoadLevelTaskConfigData = false;
    private bool mIsLoadTgTaskConfigData = false;
    private bool mIsLoadDicTrackDistanceRateConfigData = false;
    private bool mIsLoadLevelAwardConfigData = false;
    private bool mIsLoadLevelConsumeConfigData = false;
    private bool mIsLoadComboConfigData = false;

    /// <summary>
    /// Item rows keyed by nItemID. The first row for an ID is kept, and later rows with that ID are
    /// dropped without a log entry.
    /// </summary>
    public Dictionary<int, ItemData> mDicItemData = new Dictionary<int, ItemData>();
    /// <summary>
    /// Second index over the same ItemData objects, keyed by the SDKShopItemID column. Rows whose
    /// column is empty are left out, so this can hold fewer entries than mDicItemData.
    /// </summary>
    public Dictionary<string, ItemData> mDicItemDataSDKKey = new Dictionary<string, ItemData>();
    /// <summary>
    /// Keyed by propItemID; each value carries its own per-level dictionary built by
    /// InitPropUpLeveConfigData.
    /// </summary>
    public Dictionary<int, PropUpLeveConfig> mDicPropUpLeveData = new Dictionary<int, PropUpLeveConfig>();
    public Dictionary<int, WeaponInitData> mDicWeaponInitData = new Dictionary<int, WeaponInitData>();
    public Dictionary<int, UpLeveWeaponPropertyData> mDicUpWeaponAddPropertyData = new Dictionary<int, UpLeveWeaponPropertyData>();
    public Dictionary<int, CharacterInitData> mDicCharaterInitData = new Dictionary<int, CharacterInitData>();
    /// <summary>
    /// Filled by LoadCharacterUpData and keyed by the level column of UpLeveCharacterProperty.
    /// </summary>
    public Dictionary<int, UpLeveCharacterPropertyData> mDicUpCharaterAddPropertyData = new Dictionary<int, UpLeveCharacterPropertyData>();
    /// <summary>
    /// Keyed by the spell enum cast from the SpellsID column.
    /// </summary>
    public Dictionary<CHARACTER_SPELLS_TYPE, CharacterSpellsData> mDicCharacterSpellsData = new Dictionary<CHARACTER_SPELLS_TYPE, CharacterSpellsData>();
    public Dictionary<int, SoundConfigData> mDicSoundConfigData = new Dictionary<int, SoundConfigData>();
    public Dictionary<int, PrewarPropConfigData> mDicPrewarPropConfigData = new Dictionary<int, PrewarPropConfigData>();
    public Dictionary<int, PropEffectsConfigData> mDicPropEffectsConfigData = new Dictionary<int, PropEffectsConfigData>();
    public Dictionary<int, SignInBasicRewardData> mDicSignInBasicRewardData = new Dictionary<int, SignInBasicRewardData>();
    public Dictionary<int, SignInAccumulateRewardData> mDicSignInAccumulateRewardData = new Dictionary<int, SignInAccumulateRewardData>();
    public Dictionary<int, PrizeConfigData> mDicPrizeConfigData = new Dictionary<int, PrizeConfigData>();
    public Dictionary<int, EnemyDropData> mDicEnemyDropData = new Dictionary<int, EnemyDropData>();
    public Dictionary<int, EnemyConfigData> mDicEnemyConfigData = new Dictionary<int, EnemyConfigData>();
    public Dictionary<int, AchievementConfigData> mDicAchievementConfigData = new Dictionary<int,AchievementConfigData>();
    public Dictionary<int, AchievementAwardConfigData> mDicAchievementAwardConfigData = new Dictionary<int,AchievementAwardConfigData>();
    public Dictionary<int, ModelUnLockConditionData> mDicModelUnLockConditionData = new Dictionary<int,ModelUnLockConditionData>();
    public Dictionary<int, DayAwardData> mDicDayAwardData = new Dictionary<int, DayAwardData>();
    public Dictionary<int, DayTaskConfigData> mDicDayTaskConfigData = new Dictionary<int, DayTaskConfigData>();
    public Dictionary<int, TrackPathConfigData> mDicTrackPathConfigData = new Dictionary<int, TrackPathConfigData>();
    /// <summary>
    /// Uses the same record type and parser as mDicTrackPathConfigData, but is filled from its own
    /// file and guarded by its own flag.
    /// </summary>
    public Dictionary<int, TrackPathConfigData> mDicBossTrackPathConfigData = new Dictionary<int, TrackPathConfigData>();
    public Dictionary<int, FubenConfigData> mDicFbConfigData = new Dictionary<int, FubenConfigData>();
    /// <summary>
    /// Two-level table mapping a level ID to a dictionary of task ID to task record, built up one
    /// row at a time.
    /// </summary>
    public Dictionary<int, Dictionary<int, LevelTaskConfigData>> mDicLevelTaskConfigData = new Dictionary<int, Dictionary<int, LevelTaskConfigData>>();
    public Dictionary<int, TollgateTaskConfigData> mDicTgTaskConfigData = new Dictionary<int, TollgateTaskConfigData>();
    public Dictionary<int, TrackDistanceRateConfigData> mDicTrackDistanceRateConfigData = new Dictionary<int, TrackDistanceRateConfigData>();
	public Dictionary<int, LevelAwardData> mDicLevelAwardConfigData = new Dictionary<int, LevelAwardData>();
	public Dictionary<int, LevelConsumeData> mDicLevelConsumeConfigData = new Dictionary<int, LevelConsumeData>();
    /// <summary>
    /// A list rather than a keyed table: every combo row is appended in file order, rows with
    /// repeated stage values included.
    /// </summary>
    public List<ComboConfigData> mLstComboConfigData = new List<ComboConfigData>();
    public Dictionary<int, LetterNameConfigData> mDicLetterNameConfigData = new Dictionary<int, LetterNameConfigData>();
	public Dictionary<int, LotteryConfigData> mDicLotteryConfigData = new Dictionary<int, LotteryConfigData>();
	public Dictionary<int, SuperGiftConfigData> mDicSuperGiftData = new Dictionary<int, SuperGiftConfigData>();
    public Dictionary<int, PVPSceneConfigData> mPVPSceneConfigData = new Dictionary<int, PVPSceneConfigData>();
    public Dictionary<int, TiTongAwardConfigData> mDicTiTongAwardConfigData = new Dictionary<int, TiTongAwardConfigData>();
    //quiz-data
    public Dictionary<int, QuizConfigData> mQuizConfigData = new Dictionary<int, QuizConfigData>();
    /// <summary>
    /// Keyed by the box type derived from the id column minus one.
    /// </summary>
    public Dictionary<Mystery_Box_Prop.MYSTERY_BOX_TYPE, Mystery_Box_Prop> mMysteryBoxPropData = new Dictionary<Mystery_Box_Prop.MYSTERY_BOX_TYPE, Mystery_Box_Prop>();
    public Dictionary<int, PVPLevel> mPvpLevelConfigData = new Dictionary<int, PVPLevel>();

    /// <summary>
    /// Every CreateRoadConfig row in file order; there is no key, so repeated rows are kept.
    /// </summary>
    public List<CreateRoadConfigData> mCreateRoadConfigs = new List<CreateRoadConfigData>(); 
    /// <summary>
    /// Filled from a plain text asset under Resources rather than through ReaderCSVMgr.
    /// </summary>
    public Dictionary<int, ReadlyRoadBaseDate> mPackageRoadConfigData = new Dictionary<int, ReadlyRoadBaseDate>();
    public Dictionary<int, LevelUpPropConfigData> mLevelUpPropConfigData = new Dictionary<int, LevelUpPropConfigData>();
    public Dictionary<int, LimitCharacterPropConfigData> mLimitCharacterPropConfigData = new Dictionary<int, LimitCharacterPropConfigData>();

    /// <summary>
    /// For each fuben ID, the list of ranking entries in file order.
    /// </summary>
    public Dictionary<int, GameLeveRankConfigData> mLeveRankConfigData = new Dictionary<int, GameLeveRankConfigData>();
    public Dictionary<int, CharacterNameTagConfigData> mCharacterNameTagConfigData = new Dictionary<int, CharacterNameTagConfigData>();
    public Dictionary<int, CharacterThemePropConfigData> mCharacterThemeConfigData = new Dictionary<int, CharacterThemePropConfigData>();
    public Dictionary<int, ResurrectDropConfigData> mResurrectDropConfigData = new Dictionary<int, ResurrectDropConfigData>();
    public Dictionary<int, TipsConfigData> mTipsConfigData = new Dictionary<int, TipsConfigData>();
    /// <summary>
    /// Random PVP names keyed by the Id column.
    /// </summary>
    public Dictionary<int, string> mPVPRandomNames = new Dictionary<int, string>();

    public Dictionary<int, SkillEffectConfigData> mDicEffectConfig = new Dictionary<int, SkillEffectConfigData>();
    public Dictionary<int, IngameSkillEffectValue> mDicIngameEffectValueConfig = new Dictionary<int, IngameSkillEffectValue>();
    public Dictionary<int, DropRConfigData> mDicDropRateConfig = new Dictionary<int, DropRConfigData>();
    /// <summary>
    /// Keyed by grade; GetBossResultConfigDataByScore searches it by score.
    /// </summary>
    public Dictionary<int, BossResultConfig> mBossResultConfigData = new Dictionary<int, BossResultConfig>();
    public Dictionary<int, BossLotteryConfig> mBossLotteryConfigData = new Dictionary<int, BossLotteryConfig>();
	public Dictionary<int, BossTimeScoreAdd> mBossTimeScoreAddConfigData = new Dictionary<int, BossTimeScoreAdd>();
    public Dictionary<int, BossBoxConfigData> mBossBoxConfigData = new Dictionary<int, BossBoxConfigData>();
    public Dictionary<int, LevelOpenFuction> mLevelOpenFuctionDateConfig = new Dictionary<int, LevelOpenFuction>();

	/// <summary>
	/// Converts a cell to an int and treats a missing or empty cell as 0 without logging. Text that
	/// int.TryParse rejects, such as "3.5" or "abc", is logged and also becomes 0, so one bad cell
	/// never stops a table from loading; "12" gives 12. Most enum casts in this class go through
	/// here, so a blank enum cell becomes 0 before any offset is applied.
	/// </summary>
	private int GetInit(string text)
	{
		int nData = 0;
		
		if (string.IsNullOrEmpty(text))
			return 0;

		// int.TryParse with no style argument uses integer style and the current culture.
		// Surrounding whitespace and a leading sign are accepted, but decimals and thousands
		// separators are rejected.
		if (!int.TryParse (text, out nData)) 
		{
			Debug.LogError("string to int is error = " + text);
			nData = 0;
		}
		return nData;
	}

	/// <summary>
	/// Converts a cell to a float for rates, ratios, angles and coordinates. Unlike GetInit it has
	/// no empty-string shortcut, so an empty or null cell is logged as an error before becoming 0.
	/// </summary>
	private float GetFloat(string text)
	{
		float fData = 0f;
		// The invariant culture keeps "0.5" parsing as 0.5 on devices whose locale writes a comma
		// decimal separator. "0,5" fails here and becomes 0, and NumberStyles.Float also accepts
		// an exponent such as "1e3".
		if (!float.TryParse (text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fData))
		{
			Debug.LogError("string to float is error = " + text);
			fData = 0f;
		}
		return fData;
	}

    /// <summary>
    /// No load-once guard: each call empties the table and reads DropRateConfig again.
    /// </summary>
    public void LoadRDropConfig()
    {
        mDicDropRateConfig.Clear();
        ReaderCSVMgr.ReadCSV("DropRateConfig", InitRDropConfig);
    }

    /// <summary>
    /// Parses one DropRateConfig row into a record keyed by its mode, so the table holds at most
    /// one row per mode.
    /// </summary>
    public void InitRDropConfig(CSVNode node)
    {
        DropRConfigData data = new DropRConfigData();
        string str = node.GetStringValue("mode");
        int keyMode = GetInit(str);
        data.nMode =(int)keyMode;
        // Modes 1 and 3 hold a single rate. Mode 2 holds "levelId-rate" pairs such as
        // "1-0.5;2-0.8", giving level PelriMex {1,2} and rates {0.5,0.8}. Any other mode leaves both
        // arrays unassigned.
        if (keyMode == 1 || keyMode == 3)
        {
            str = node.GetStringValue("dropRate");
            data.fDropRate = new float[1];
            data.fDropRate[0] = GetFloat(str);
        }
        else if (keyMode == 2)
        {
            str = node.GetStringValue("dropRate");
            string[] strArr = str.Split(';');
            int nLenght = strArr.Length;
            data.fDropRate = new float[nLenght];
            data.nLevelID = new int[nLenght];
            for (int i = 0; i < nLenght; i++)
            {
                // Each entry is split on '-'. The left part is read as a level and the right part
                // as a rate, and both are stored at the same index.
                string[] subArr = strArr[i].Split('-');
                data.nLevelID[i] = GetInit(subArr[0]);
                data.fDropRate[i] = GetFloat(subArr[1]);
            }
        }

        // A second row with the same mode is ignored, so the first row read wins.
        if (!mDicDropRateConfig.ContainsKey(data.nMode))
            mDicDropRateConfig.Add(data.nMode, data);
    }

    /// <summary>
    /// No guard; every call clears and rereads TipsConfigData.
    /// </summary>
    public void LoadTipsConfigData()
    {
        mTipsConfigData.Clear();
        ReaderCSVMgr.ReadCSV("TipsConfigData", InitTipsConfigData);
    }
    public void InitTipsConfigData(CSVNode node)
    {
        TipsConfigData data = new TipsConfigData();

        string  str = node.GetStringValue("TipsID");
        data.nTipsID = GetInit(str);

        str = node.GetStringValue("GameType");
        data.nGameType = GetInit(str);

        str = node.GetStringValue("TipContent");
        // An empty TipContent leaves nTipContent at whatever value TipsConfigData gives it on
        // creation.
        if (!string.IsNullOrEmpty(str))
        {
            data.nTipContent = str;
        }

        // Keyed by TipsID; a repeated ID is dropped.
        if (!mTipsConfigData.ContainsKey(data.nTipsID))
            mTipsConfigData.Add(data.nTipsID, data);
    }
	
    /// <summary>
    /// No guard; each call clears and rereads TiTongAwardConfig.
    /// </summary>
    public void LoadTiTongAwardConfigData()
    {
        mDicTiTongAwardConfigData.Clear();
        ReaderCSVMgr.ReadCSV("TiTongAwardConfig", InitTiTongAwardConfigData);
    }

    public void InitTiTongAwardConfigData(CSVNode node)
    {
        TiTongAwardConfigData data = new TiTongAwardConfigData();

        string str = node.GetStringValue("TiTongAwardID");
        data.nTiTongAwardID = GetInit(str);

        str = node.GetStringValue("PropTypeItemID");
        data.nPropTypeItemID = GetInit(str);

        str = node.GetStringValue("Probability");
        // Probability is a "min-max" range: "10-30" sets nMin to 10 and nMax to 30. A cell with no
        // '-' leaves both fields unset. A cell with more than one '-', such as "1-2-3", is logged
        // and also leaves them unset. The row is stored in every case.
        if (str.Contains("-") )
        {
            string[] SplitGoldNum = str.Split('-');
            if (SplitGoldNum.Length != 2)
            {
                Debug.LogError("error===============================配置表TiTongAwardConfig数据错误");
            }
            else
            {
                data.nMin = GetInit(SplitGoldNum[0]);
                data.nMax = GetInit(SplitGoldNum[1]);
            }
        }
        
        if (!mDicTiTongAwardConfigData.ContainsKey(data.nTiTongAwardID))
            mDicTiTongAwardConfigData.Add(data.nTiTongAwardID, data);
    }

	/// <summary>
	/// Loads the Item table at most once per instance, because the flag is set before the read.
	/// </summary>
	public void LoadItemData()
	{
		if (!mIsLoadDicItemData)
		{
			mIsLoadDicItemData = true;
			mDicItemData.Clear () ;
			ReaderCSVMgr.ReadCSV("Item", InitItemData);
		}
	}

    /// <summary>
    /// Builds one ItemData and registers it in both item indexes. Most columns are copied only when
    /// non-empty, so a blank cell keeps the type's default; ItemDes and GuideTip are copied even
    /// when empty.
    /// </summary>
    private void InitItemData(CSVNode node)
    {
        ItemData data = new ItemData();

        string str = node.GetStringValue("ItemID");
        if (!string.IsNullOrEmpty(str))
        {
            data.nItemID = GetInit(str);
        }

        str = node.GetStringValue("ItemName");
        if (!string.IsNullOrEmpty(str))
        {
            data.strItemName = str;
        }

        str = node.GetStringValue("SaleState");
        if (!string.IsNullOrEmpty(str))
        {
            data.nSaleState = GetInit(str);
        }
        str = node.GetStringValue("ItemDes");
        data.strDes = str;
        str = node.GetStringValue("GuideTip");
        data.strGuideTip = str;

        str = node.GetStringValue("itemIcon");
        if (!string.IsNullOrEmpty(str))
        {
            data.nItemIcon = GetInit(str);
        }

        str = node.GetStringValue("minItemIcon");
        if (!string.IsNullOrEmpty(str))
        {
            data.nMinItemIcon = str;
        }
        
        str = node.GetStringValue("itemType");
        if (!string.IsNullOrEmpty(str))
        {
            data.nItemType = GetInit(str);
        }

        str = node.GetStringValue("dropItemType");
        if (!string.IsNullOrEmpty(str))
        {
            data.nDropType = GetInit(str);
        }

        str = node.GetStringValue("itemPrice");
        if (!string.IsNullOrEmpty(str))
        {
            // itemPrice goes through GetFloat, so a fractional price such as "0.99" is kept as
            // 0.99.
            data.nPrice = GetFloat(str);
        }

        str = node.GetStringValue("propCurrencyType");
        if (!string.IsNullOrEmpty(str))
        {
            data.nPropCurrencyType = GetInit(str);
        }

        str = node.GetStringValue("ShopState");
        if (!string.IsNullOrEmpty(str))
        {
            data.nShopState = GetInit(str);
        }

        str = node.GetStringValue("IsShowUI");
        if (!string.IsNullOrEmpty(str))
        {
            // bIsShowPropUI receives the parsed integer from IsShowUI, not the result of a
            // comparison.
            data.bIsShowPropUI = GetInit(str);
        }

        str = node.GetStringValue("propFunctionType");
        if (!string.IsNullOrEmpty(str))
        {
            data.nPropFuctionType = GetInit(str);
        }

        str = node.GetStringValue("propFunctionValue");
        if (!string.IsNullOrEmpty(str))
        {
            data.nPropFuctionValue = GetInit(str);
        }

        str = node.GetStringValue("FirstBuypropFunctionValue");
        if (!string.IsNullOrEmpty(str))
        {
            data.nFirstBuyFucntionValue = GetInit(str);
        }

        str = node.GetStringValue("FirstBuyItemDes");
        if (!string.IsNullOrEmpty(str))
        {
            data.strFirstBuyDes = str;
        }

        str = node.GetStringValue("SDKShopItemID");
        if (!string.IsNullOrEmpty(str))
        {
            data.sSDKShopItemID = str;
        }

        // Logs the SDK shop ID of every row, including rows where it was never set.
        Debug.Log("shopItemId = " + data.sSDKShopItemID);
        // The same ItemData object goes into both dictionaries, so a change made through one
        // lookup is seen through the other. Only the first row for a given SDK ID is indexed.
        if (!string.IsNullOrEmpty(data.sSDKShopItemID) && !mDicItemDataSDKKey.ContainsKey(data.sSDKShopItemID))
            mDicItemDataSDKKey.Add(data.sSDKShopItemID, data);

        // Keyed by nItemID. A row whose ItemID cell was empty keeps the default nItemID and
        // competes for that key.
        if (!mDicItemData.ContainsKey(data.nItemID))
            mDicItemData.Add(data.nItemID, data);
    }

    /// <summary>
    /// Loads PropUpLeve once per instance.
    /// </summary>
    public void LoadPropLeveUpConfigData()
    {
        if (!mIsLoadPropUpLeveData)
        {
            mIsLoadPropUpLeveData = true;
            mDicPropUpLeveData.Clear();
            ReaderCSVMgr.ReadCSV("PropUpLeve", InitPropUpLeveConfigData);
        }
    }
    /// <summary>
    /// Parses one PropUpLeve row: a prop with a maximum level, plus ';' lists that describe each
    /// upgrade step.
    /// </summary>
    private void InitPropUpLeveConfigData(CSVNode node)
    {
        PropUpLeveConfig data = new PropUpLeveConfig();

        string str = node.GetStringValue("propItemID");
        data.nPropItemID = GetInit(str);

        str = node.GetStringValue("propleveMax");
        data.nMaxLeve = GetInit(str);

        str = node.GetStringValue("propCostItemID");
        string[] itemIDArr = str.Split(';');
        // Each cost entry describes one step above level 1, so a prop with propleveMax 5 needs
        // exactly four entries, such as "101;101;102;102". Any other count logs the prop ID and
        // returns before the row is stored, so that prop then has no upgrade data at all.
        if (itemIDArr.Length != data.nMaxLeve -1)
        {
            Debug.LogError("InitPropUpLeveConfigData propId = " + data.nPropItemID);
            return;
        }

        int nArrLength = itemIDArr.Length;

        str = node.GetStringValue("propCostItemNum");
        // The item number and property lists are read at the same indexes as the cost item list,
        // position by position.
        string[] ItemNumArr = str.Split(';');
        str = node.GetStringValue("propLeveUpPorperty");
        string[] propertyArr = str.Split(';');
        
        if (null == data.dicPropLeveData)
        {
            data.dicPropLeveData = new Dictionary<int, PropUpLeveData>();
        }
        
        for (int i = 0; i < nArrLength; i++)
        {
            PropUpLeveData propUpData = new PropUpLeveData();
            // Index 0 describes level 2. With four entries the levels are 2, 3, 4 and 5, and each
            // is used as a key in dicPropLeveData.
            propUpData.nLeve = i + 2;
            propUpData.nCostItemID = GetInit(itemIDArr[i]);
            propUpData.nCostItemNum = GetInit(ItemNumArr[i]);
            propUpData.nUpProperty = GetInit(propertyArr[i]);
            
            data.dicPropLeveData.Add(propUpData.nLeve, propUpData);
        }

        if (!mDicPropUpLeveData.ContainsKey(data.nPropItemID))
            mDicPropUpLeveData.Add(data.nPropItemID, data);
    }

    /// <summary>
    /// Loads CharacterInitData once per instance.
    /// </summary>
    public void LoadCharacterInitConfig()
    {
        if (!mIsLoadCharaterInitData)
        {
            mIsLoadCharaterInitData = true;
            mDicCharaterInitData.Clear();
            ReaderCSVMgr.ReadCSV("CharacterInitData", InitCharaterData);
        }
    }

    /// <summary>
    /// Parses one CharacterInitData row. Several cells hold packed lists that are split here, and a
    /// malformed packed cell is logged while the row is still stored.
    /// </summary>
    private void InitCharaterData(CSVNode node)
    {
        CharacterInitData data = new CharacterInitData();

        string str = node.GetStringValue("ID");
        data.nCharID = GetInit(str);

        str = node.GetStringValue("charName");
        data.characterName = str;

        // LimitedEndContent is expected to split on '%' into exactly two strings; any other count
        // is only logged.
        data.mLimitedEndContent = SerializeUtil.GetListBySplit<string>(node.GetStringValue("LimitedEndContent"), '%');
        if (data.mLimitedEndContent.Length != 2)
        {
            Debug.LogError("LimitedendContent of CharacterInit should be split by '%'");
        }

        str = node.GetStringValue("UnLock");
        data.nUnLock = GetInit(str);

        // UnLockType and UnLockCost are parallel ';' lists: "1;2" with "100;50" gives types {1,2}
        // and costs {100,50}. nUnLockCostTypeNum follows the type list. An empty type cell sets it
        // to 0 and leaves both arrays unassigned.
        str = node.GetStringValue("UnLockType");
        if (!string.IsNullOrEmpty(str))
        {
            string[] typeArr = str.Split(';');
            int nLength = typeArr.Length;

            str = node.GetStringValue("UnLockCost");
            string[] costArr = str.Split(';');
            data.nUnLockCostTypeNum = typeArr.Length;

            data.nUnLockType = new int[nLength];
            data.nUnLockCost = new int[nLength];
            for (int i = 0; i < data.nUnLockCostTypeNum; i++)
            {
                data.nUnLockType[i] = GetInit(typeArr[i]);
                data.nUnLockCost[i] = GetInit(costArr[i]);
            }
        }
        else
        {
            data.nUnLockCostTypeNum = 0;
        }

        str = node.GetStringValue("weapID");
        data.nInitWeapId = GetInit(str);

        str = node.GetStringValue("LeveMax");
        data.nMaxLeve = GetInit(str);

        str = node.GetStringValue("initCoinAdd");
        data.nInitCoinAdd = GetInit(str);

        str = node.GetStringValue("initScoreAdd");
        data.nInitScoreAdd = GetInit(str);

        str = node.GetStringValue("initHp");
        data.nInitHp = GetInit(str);

        str = node.GetStringValue("initSprintAddRate");
        data.nInitSprintAddRate = GetInit(str);

        str = node.GetStringValue("finalCoinAdd");
        data.nFinalCoinAdd = GetInit(str);

        str = node.GetStringValue("finalScoreAdd");
        data.nFinalScoreAdd = GetInit(str);

        str = node.GetStringValue("finalHp");
        data.nFinalHp = GetInit(str);

        str = node.GetStringValue("propertyNum");
        data.nPropertyNum = GetInit(str);

        str = node.GetStringValue("Sound");
        data.nSound = GetInit(str);

        // halfBodyName holds "atlasIndex;spriteName", so "2;hero" gives index 2 and sprite name
        // "hero". A cell that does not split into two parts is logged and leaves both fields
        // unset.
        str = node.GetStringValue("halfBodyName");
        if (!string.IsNullOrEmpty(str))
        {
            string[] strTemp = str.Split(';');
            if (strTemp.Length != 2)
            {
                Debug.LogError("halfBodyName char id is error id = " + data.nCharID);
            }
            else
            {
                data.nHalfBodyAtlasIndex = GetInit(strTemp[0]);
                data.strHalfBodySpriteName = strTemp[1];
            }
        }

        str = node.GetStringValue("rankingHeadID");
        data.nRankingHeadID = GetInit(str);

        str = node.GetStringValue("LoadPath");
        data.strLoadPath = str;

        str = node.GetStringValue("CharactersIntro");
        data.strCharactersIntro = str;

        // SpellsPelriMex and OpenSpellsLevels are parallel: "3;5" with "1;10" opens spell 3 at level 1
        // and spell 5 at level 10. A repeated spell keeps its first level. If either cell is empty
        // or the lengths differ, nSpellsData is not assigned.
        str = node.GetStringValue("SpellsPelriMex");
        string openLevelPelrimex = node.GetStringValue("OpenSpellsLevels");
		if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(openLevelPelrimex))
		{
			Debug.LogError("there should be some prize in the super gift config.");
		}
		else
		{
			string[] itemPelrimex = str.Split(';');
			string[] itemNums = openLevelPelrimex.Split(';');
			if (itemPelrimex.Length != itemNums.Length)
			{
                Debug.LogError("the item_id's num should be the same as the item_num's num");
			}
            else
            {
                Dictionary<CHARACTER_SPELLS_TYPE, int> _charDic = new Dictionary<CHARACTER_SPELLS_TYPE, int>();
                for (int i = 0; i < itemPelrimex.Length; ++i)
                {
                    CHARACTER_SPELLS_TYPE _type = (CHARACTER_SPELLS_TYPE)GetInit(itemPelrimex[i]);
                    int _level = GetInit(itemNums[i]);

                    if (!_charDic.ContainsKey(_type))
                    {
                        _charDic.Add(_type, _level);
                    }
                }
                data.nSpellsData = _charDic;
            }
		}

        str = node.GetStringValue("sex");
        data.nSex = GetInit(str);

        str = node.GetStringValue("NameBrandNum");
        data.nNameBrandNum = GetInit(str);

        str = node.GetStringValue("NameBrandNum");
        data.nNameBrandNum = GetInit(str);

        str = node.GetStringValue("sort");
        data.nSortID = GetInit(str);

        str = node.GetStringValue("bShow");
        // Only the value 1 makes the character shown; 0, a blank cell or any other number leaves
        // mIsShow false.
        data.mIsShow = (GetInit(str) == 1) ? true : false;

        str = node.GetStringValue("CharacterThemeList");
        // The theme list is a ';' separated cell converted to ints by SerializeUtil.
        data.nCharacterThemeList = SerializeUtil.GetListBySplit<int>(str, ';');

        str = node.GetStringValue("GiftName");
        data.mGiftName = str;

        // Keyed by character ID; the first row for an ID is kept.
        if (!mDicCharaterInitData.ContainsKey(data.nCharID))
            mDicCharaterInitData.Add(data.nCharID, data);
    }

    public void LoadCharacterUpData()
    {
        // Guarded by the table being non-empty rather than by a flag, so a file that yields no
        // rows is read again on the next call.
        if (mDicUpCharaterAddPropertyData.Count > 0)
        {
            return;
        }

        mDicUpCharaterAddPropertyData.Clear();
        ReaderCSVMgr.ReadCSV("UpLeveCharacterProperty", UpLeveCharacterAddPropertyData);
    }

    /// <summary>
    /// Parses one UpLeveCharacterProperty row describing what changes at one character level.
    /// </summary>
    private void  UpLeveCharacterAddPropertyData(CSVNode node)
    {
        UpLeveCharacterPropertyData charUpData = new UpLeveCharacterPropertyData();

        string str = node.GetStringValue("leve");
        charUpData.nLeve = GetInit(str);

        str = node.GetStringValue("targetLeve");
        // The cell is compared with string.Empty rather than checked with IsNullOrEmpty. A null
        // cell still reaches GetInit, which returns 0 for it.
        if (str != string.Empty)
        {
            charUpData.nTargetLeve = GetInit(str);
        }
        
        str = node.GetStringValue("promoteNum");
        if (str != string.Empty)
        {
            charUpData.nPromoteNum = GetInit(str);
        }
        
        // promoteNum sets how many entries are taken from UpPropertyStates and propertyValue. For
        // example, 2 with "1;3;5" and "10;20;30" gives {1:10, 3:20} and ignores the third pair. A
        // repeated property state keeps its first value. With promoteNum 0 or below,
        // nUpPorpertyData is not assigned.
        if (charUpData.nPromoteNum > 0)
        {
            str = node.GetStringValue("UpPropertyStates");
            string[] propertyArr = str.Split(';');

            str = node.GetStringValue("propertyValue");
            string[] valueArr = str.Split(';');

            Dictionary<int, int> dicTemp = new Dictionary<int, int>();
            for (int i = 0; i < charUpData.nPromoteNum; i++)
            {
                int nPropertyState = GetInit(propertyArr[i]);
                int nValue = GetInit(valueArr[i]);

                if (!dicTemp.ContainsKey(nPropertyState))
                {
                    dicTemp.Add(nPropertyState, nValue);
                }
            }

            charUpData.nUpPorpertyData = dicTemp;
        }

        // The item type, item and cost lists below are parsed independently and their lengths are
        // not compared here. Code that pairs them by index depends on the table keeping them
        // aligned.
        str = node.GetStringValue("itemTypes");
        charUpData.nItemTypes = SerializeUtil.GetListBySplit<int>(str, ';');
        
        str = node.GetStringValue("itemPelriMex");
        charUpData.nItemPelriMex = SerializeUtil.GetListBySplit<int>(str, ';');

        str = node.GetStringValue("costNums");
        charUpData.nCostItemNums = SerializeUtil.GetListBySplit<int>(str, ';');

        str = node.GetStringValue("coinAdd");
        if (str != string.Empty)
        {
            charUpData.nCoinAdd = GetInit(str);
        }
        
        str = node.GetStringValue("scoreAdd");
        if (str != string.Empty)
        {
            charUpData.nScoreAdd = GetInit(str);
        }
        
        str = node.GetStringValue("hpAdd");
        if (str != string.Empty)
        {
            charUpData.nHpAdd = GetInit(str);
        }
        
        str = node.GetStringValue("sprintAdd");
        if (str != string.Empty)
        {
            charUpData.nSprintAdd = GetInit(str);
        }

        // Keyed by level; a repeated level keeps the first row.
        if (!mDicUpCharaterAddPropertyData.ContainsKey(charUpData.nLeve))
            mDicUpCharaterAddPropertyData.Add(charUpData.nLeve, charUpData);
    }

    /// <summary>
    /// Loads CharacterSpells once per instance.
    /// </summary>
    public void LoadCharacterSpellsData()
    {
        if (!mIsLoadCharacterSpellsData)
        {
            mIsLoadCharacterSpellsData = true;
            mDicCharacterSpellsData.Clear();
            ReaderCSVMgr.ReadCSV("CharacterSpells", UpdataCharacterSpellsData);
        }
    }

    /// <summary>
    /// Parses one CharacterSpells row. The spell enum comes from SpellsID, so a blank ID maps to
    /// the enum's 0 value.
    /// </summary>
    private void UpdataCharacterSpellsData(CSVNode node)
    {
        CharacterSpellsData data = new CharacterSpellsData();
        string str = node.GetStringValue("SpellsID");
        data.spellsType = (CHARACTER_SPELLS_TYPE)GetInit(str);

        str = node.GetStringValue("SpellsDescribe");
        data.spellsDescribe = str;

        str = node.GetStringValue("FunctionValue");
        data.spellsFunctionValue = GetInit(str);

        data.spellsName = node.GetStringValue("SpellsName");
        data.icon = node.GetStringValue("Icon");
        // Keyed by spell type; the first row for a type wins.
        if (!mDicCharacterSpellsData.ContainsKey(data.spellsType))
            mDicCharacterSpellsData.Add(data.spellsType, data);
    }

    public void LoadSoundConfigData()
    {
        if (!mIsSoundConfigData)
        {
            mIsSoundConfigData = true;
            mDicSoundConfigData.Clear();
            ReaderCSVMgr.ReadCSV("SoundConfigData", UpdataSoundConfigData);
        }
    }

    /// <summary>
    /// Parses one SoundConfigData row into a record keyed by SoundID.
    /// </summary>
    private void UpdataSoundConfigData(CSVNode node)
    {
        SoundConfigData data = new SoundConfigData();

        string str = node.GetStringValue("SoundID");
        data.nSoundID = GetInit(str);

        str = node.GetStringValue("SoundPath");
        data.strSoundPath = str;

        str = node.GetStringValue("SoundType");
        // The number is cast straight to SOUND_TYPE, so a value outside the enum's named members
        // is stored without any check.
        data.eSoundType = (SoundConfigData.SOUND_TYPE)GetInit(str);

        str = node.GetStringValue("IsLoop");
        // bIsLoop is true only when the cell is exactly 1; 0, a blank cell or any other value
        // leaves it false.
        data.bIsLoop = (GetInit(str) == 1) ? true : false;

        if (!mDicSoundConfigData.ContainsKey(data.nSoundID))
            mDicSoundConfigData.Add(data.nSoundID, data);
    }

    public void LoadPrewarPropConfigData()
    {
        if (!mIsPrewarPropConfigData)
        {
            mIsPrewarPropConfigData = true;
            mDicPrewarPropConfigData.Clear();
            ReaderCSVMgr.ReadCSV("PrewarPropConfigData", UpdataPrewarPropConfigData);
        }
    }

    /// <summary>
    /// Parses one PrewarPropConfigData row, including its list of function entries.
    /// </summary>
    private void UpdataPrewarPropConfigData(CSVNode node)
    {
        PrewarPropConfigData data = new PrewarPropConfigData();

        string str = node.GetStringValue("prop_Id");
        data.nPropID = GetInit(str);

        str = node.GetStringValue("currency_Id");
        data.nCurrencyID = GetInit(str);

        str = node.GetStringValue("currency_num");
        data.nCurrencyNum = GetInit(str);

        str = node.GetStringValue("prop_name");
        data.strPropName = str;

        str = node.GetStringValue("prop_desc");
        data.strPropDesc = str;

        str = node.GetStringValue("superscript_new");
        // Both superscript flags are true only for the value 1.
        data.bSuperscriptNew = (GetInit(str) == 1) ? true : false;

        str = node.GetStringValue("superscript_sale");
        data.bsuperscriptSale = (GetInit(str) == 1) ? true : false;

        str = node.GetStringValue("icon");
        data.strIcon = str;

        string[] strArr = null;
        int nCount = 0;
        str = node.GetStringValue("propFunction_Id");
        // With no function PelriMex, the count is 0 and nPropFunctionId stays unassigned.
        if (!string.IsNullOrEmpty(str))
        {
            strArr = str.Split(';');
            nCount = strArr.Length;
            data.nFunctionNum = nCount;
            data.nPropFunctionId = new int[nCount];
            for (int i = 0; i < nCount; i++)
            {
                data.nPropFunctionId[i] = GetInit(strArr[i]);
            }
        }
        else
        {
            data.nFunctionNum = 0;
        }
        str = node.GetStringValue("GuideTip");
        data.strGuidTip = str;

        str = node.GetStringValue("ShowSeat");
        data.mShowSeat = GetInit(str);

        // Keyed by prop_Id; a repeated prop is dropped.
        if (!mDicPrewarPropConfigData.ContainsKey(data.nPropID))
            mDicPrewarPropConfigData.Add(data.nPropID, data);
    }

    public void LoadPropEffectsConfigData()
    {
        if (!mIsPropEffectsConfigData)
        {
            mIsPropEffectsConfigData = true;
            mDicPropEffectsConfigData.Clear();
            ReaderCSVMgr.ReadCSV("PropEffectsConfigData", UpdataPropEffectsConfigData);
        }
    }

    /// <summary>
    /// Parses one PropEffectsConfigData row. probability and percentage are read as whole numbers,
    /// so "12.5" is logged and becomes 0.
    /// </summary>
    private void UpdataPropEffectsConfigData(CSVNode node)
    {
        PropEffectsConfigData data = new PropEffectsConfigData();

        string str = node.GetStringValue("id");
        data.nEffectsID = GetInit(str);

        str = node.GetStringValue("name");
        data.strEffectsName = str;

        str = node.GetStringValue("probability");
        data.nProbability = GetInit(str);

        str = node.GetStringValue("percentage");
        data.nPercentage = GetInit(str);

        if (!mDicPropEffectsConfigData.ContainsKey(data.nEffectsID))
            mDicPropEffectsConfigData.Add(data.nEffectsID, data);
    }

    public void LoadSignInBasicRewardData()
    {
        if (!mIsSignInBasicRewardData)
        {
            mIsSignInBasicRewardData = true;
            mDicSignInBasicRewardData.Clear();
            ReaderCSVMgr.ReadCSV("SignInBasicRewardData", UpdataSignInBasicRewardData);
        }
    }

    /// <summary>
    /// Stores one award ID per sign-in ID; the first row for an ID wins.
    /// </summary>
    private void UpdataSignInBasicRewardData(CSVNode node)
    {
        SignInBasicRewardData data = new SignInBasicRewardData();

        string str = node.GetStringValue("SignInID");
        data.nSignInID = GetInit(str);

        str = node.GetStringValue("AwardID");
        data.nAwardID = GetInit(str);

        if (!mDicSignInBasicRewardData.ContainsKey(data.nSignInID))
            mDicSignInBasicRewardData.Add(data.nSignInID, data);
    }

    public void LoadSignInAccumulateRewardData()
    {
        if (!mIsSignInAccumulateRewardData)
        {
            mIsSignInAccumulateRewardData = true;
            mDicSignInAccumulateRewardData.Clear();
            ReaderCSVMgr.ReadCSV("SignInAccumulateRewardData", UpdataSignInAccumulateRewardData);
        }
    }

    /// <summary>
    /// Parses one SignInAccumulateRewardData row into a record holding a dictionary from
    /// accumulated count to award ID.
    /// </summary>
    private void UpdataSignInAccumulateRewardData(CSVNode node)
    {
        SignInAccumulateRewardData data = new SignInAccumulateRewardData();

        string str = node.GetStringValue("SignInIndex");
        if (!string.IsNullOrEmpty(str))
        {
            data.nSignInIndex = GetInit(str);
        }
        

        string ncumulateNum = node.GetStringValue("AccumulateNum");
        string nAwardID = node.GetStringValue("AwardID");
        // AccumulateNum and AwardID are parallel ';' lists: "7;14" with "301;302" gives {7:301,
        // 14:302}. If either cell is empty, the row is stored without the dictionary.
        if (!string.IsNullOrEmpty(ncumulateNum) && !string.IsNullOrEmpty(nAwardID))
        {
            string[] ncumulateArr = ncumulateNum.Split(';');
            string[] nAwardArr = nAwardID.Split(';');
            
            // Lists of unequal length log the index and return, so that row is not stored at all.
            if (ncumulateArr.Length != nAwardArr.Length)
            {
                Debug.LogError("UpdataSignInAccumulateRewardData is error id = " + data.nSignInIndex);
                return;
            }

            Dictionary<int, int> dicPeriodicAwardData = new Dictionary<int, int>();

            for (int i = 0; i < ncumulateArr.Length; i++)
            {
                int nPeriodNum = GetInit(ncumulateArr[i]);
                int nAwardIDTemp = GetInit(nAwardArr[i]);
                // A repeated count keeps its first award.
                if (!dicPeriodicAwardData.ContainsKey(nPeriodNum))
                {
                    dicPeriodicAwardData.Add(nPeriodNum, nAwardIDTemp);
                }
            }

            data.dicPeriodicAwardData = dicPeriodicAwardData;
        }

        if (!mDicSignInAccumulateRewardData.ContainsKey(data.nSignInIndex))
            mDicSignInAccumulateRewardData.Add(data.nSignInIndex, data);
    }

    public void LoadPrizeConfigData()
    {
        if (!mIsPrizeConfigData)
        {
            mIsPrizeConfigData = true;
            mDicPrizeConfigData.Clear();
            ReaderCSVMgr.ReadCSV("PrizeConfigData", UpdataPrizeConfigData);
        }
    }

    /// <summary>
    /// Parses one PrizeConfigData row into an array of prize items, each with a probability band.
    /// </summary>
    void UpdataPrizeConfigData(CSVNode node)
    {
        PrizeConfigData data = new PrizeConfigData();

        string str = node.GetStringValue("PrizeID");
        data.nPrizeID = GetInit(str);

        str = node.GetStringValue("GoodsTypes");
        // GoodsTypes, GoodsPelriMex, GoodsNums and GetProbabilitys are parallel ';' lists with one
        // prize item per position. An empty GoodsTypes cell stores the row with no nPrizeItem
        // array.
        if (!string.IsNullOrEmpty(str))
        {
            string[] goodsTypes = str.Split(';');
            string nGoodsID = node.GetStringValue("GoodsPelriMex");
            string[] goodsPelrimex = nGoodsID.Split(';');
            string nGoodsNum = node.GetStringValue("GoodsNums");
            string[] goodsNums = nGoodsNum.Split(';');
            string nGoodsProbability = node.GetStringValue("GetProbabilitys");
            string[] goodsProbabilitys = nGoodsProbability.Split(';');

            // If any two lists differ in length, the row is logged and dropped entirely.
            if (goodsTypes.Length != goodsPelrimex.Length ||
                goodsPelrimex.Length != goodsNums.Length ||
                goodsNums.Length != goodsProbabilitys.Length)
            {
                Debug.LogError("PrizeConfigData is error id = " + data.nPrizeID);
                return;
            }

            int nLength = goodsTypes.Length;
            data.nPrizeItem = new PrizeItem[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.nPrizeItem[i] = new PrizeItem();
                data.nPrizeItem[i].nGoodsType = GetInit(goodsTypes[i]);
                data.nPrizeItem[i].nGoodsID = GetInit(goodsPelrimex[i]);
                data.nPrizeItem[i].nGoodsNum = GetInit(goodsNums[i]);
                // Each probability is a "min-max" band such as "0-30", which gives nProbabilityMin
                // 0 and nProbabilityMax 30. A band that does not split into two parts is logged;
                // that item keeps its other fields but gets no band.
                string[] arr = goodsProbabilitys[i].Split('-');
                if (arr.Length != 2)
                {
                    Debug.LogError("PrizeConfigData is error id = " + data.nPrizeID);
                }
                else
                {
                    int nProbabilityMin = GetInit(arr[0]);
                    int nProbabilityMax = GetInit(arr[1]);
                    data.nPrizeItem[i].nProbabilityMin = nProbabilityMin;
                    data.nPrizeItem[i].nProbabilityMax = nProbabilityMax;
                }
            }
        }

        if (!mDicPrizeConfigData.ContainsKey(data.nPrizeID))
            mDicPrizeConfigData.Add(data.nPrizeID, data);
    }

    public void LoadAchievementConfigData()
    {
        // Loads AchievementSystem once per instance.
        if (!mIsLoadcAchievementConfigData)
        {
            mIsLoadcAchievementConfigData = true;
            mDicAchievementConfigData.Clear();
            ReaderCSVMgr.ReadCSV("AchievementSystem", UpdataAchievementConfigData);
        }
    }

    /// <summary>
    /// Parses one AchievementSystem row. All numeric columns go through GetInit, so blank cells
    /// become 0.
    /// </summary>
    void UpdataAchievementConfigData(CSVNode node)
    {

        AchievementConfigData data = new AchievementConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("ID");
        data.nAchieveID = GetInit(Text);

        data.title = node.GetStringValue("Name");
        data.evaluate = node.GetStringValue("Evaluate");
        data.icon = node.GetStringValue("IconName");
        Text = node.GetStringValue("Description");
        data.strDes = Text;

        Text = node.GetStringValue("times");
        data.nTimes = GetInit(Text);

        Text = node.GetStringValue("Score");
        data.nScore = GetInit(Text);

        Text = node.GetStringValue("ShareScore");
        data.nShareScore = GetInit(Text);

        Text = node.GetStringValue("AchieveType");
        data.nAchieveType = GetInit(Text);

        Text = node.GetStringValue("IsAddUpNext");
        data.nAddUpNext = GetInit(Text);

        Text = node.GetStringValue("FrontAchieve");
        data.nFrontAchieveID = GetInit(Text);

        data.icon = node.GetStringValue("IconName");
        data.evaluate = node.GetStringValue("Evaluate");
        data.title = node.GetStringValue("Name");

        Text = node.GetStringValue("Quality");
        data.nQuality = GetInit(Text);

        Text = node.GetStringValue("AffiliationState");
        data.nAffiliationState = GetInit(Text);

        // Keyed by achievement ID; the first row for an ID wins.
        if (!mDicAchievementConfigData.ContainsKey(data.nAchieveID))
            mDicAchievementConfigData.Add(data.nAchieveID, data);
    }

    public void LoadAchievementAwardConfigData()
    {
        if (!mIsLoadcAchievementAwardConfigData)
        {
            mIsLoadcAchievementAwardConfigData = true;
            mDicAchievementAwardConfigData.Clear();
            ReaderCSVMgr.ReadCSV("AchieveAward", UpdataAchievementAwardConfigData);
        }
    }

    /// <summary>
    /// Parses one AchieveAward row into an award ID and score, keyed by the AchieveAward column.
    /// </summary>
    void UpdataAchievementAwardConfigData(CSVNode node)
    {

        AchievementAwardConfigData data = new AchievementAwardConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("AchieveAward");
        data.nAchieveAwardID = GetInit(Text);

        Text = node.GetStringValue("AwardScore");
        data.nAchieveScore = GetInit(Text);

        Text = node.GetStringValue("AwardID");
        data.nAwardID = GetInit(Text);

        if (!mDicAchievementAwardConfigData.ContainsKey(data.nAchieveAwardID))
            mDicAchievementAwardConfigData.Add(data.nAchieveAwardID, data);
    }

    /// <summary>
    /// No guard; each call clears and rereads ModelUnLockCondition.
    /// </summary>
    public void LoadDicModelUnLockConditionData()
    {
        mDicModelUnLockConditionData.Clear();
        ReaderCSVMgr.ReadCSV("ModelUnLockCondition", UpdataModelUnLockConditionData);
    }

    void UpdataModelUnLockConditionData(CSVNode node)
    {

        ModelUnLockConditionData data = new ModelUnLockConditionData();

        string Text = string.Empty;

        Text = node.GetStringValue("modelID");
        data.nModelID = GetInit(Text);

        Text = node.GetStringValue("lockCondition");
        data.strModelLockCondition = Text;

        // A blank Score is set to 0 explicitly, the same value GetInit would give.
        Text = node.GetStringValue("Score");
        if (!string.IsNullOrEmpty(Text))
        {
			data.nScore = GetInit(Text);
        }
		else
		{
			data.nScore = 0;
		}

        if (!mDicModelUnLockConditionData.ContainsKey(data.nModelID))
            mDicModelUnLockConditionData.Add(data.nModelID, data);
    }

    public void LoadDicDayAwardData()
    {
        // Guarded by the table being non-empty, so an empty file is read again on each call.
        if (mDicDayAwardData.Count > 0)
        {
            return;
        }

        mDicDayAwardData.Clear();
        ReaderCSVMgr.ReadCSV("DayAwardData", UpdataDayAwardData);
    }

    /// <summary>
    /// Parses one DayAwardData row into a description and award ID keyed by DayAwardID.
    /// </summary>
    void UpdataDayAwardData(CSVNode node)
    {

        DayAwardData data = new DayAwardData();

        string Text = string.Empty;

        Text = node.GetStringValue("DayAwardID");
        data.nDayAwardID = GetInit(Text);

        Text = node.GetStringValue("DayAwardDes");
        data.strDayAwardDes = Text;

        Text = node.GetStringValue("AwardID");
        data.nAwardID = GetInit(Text);
        if (!mDicDayAwardData.ContainsKey(data.nDayAwardID))
            mDicDayAwardData.Add(data.nDayAwardID, data);
    }

    /// <summary>
    /// Loads DayTaskData once per instance.
    /// </summary>
    public void LoadDicDayTaskData()
    {
        if (!mIsLoadDayTaskConfigData )
        {
            mIsLoadDayTaskConfigData = true;
            mDicDayTaskConfigData.Clear();
            ReaderCSVMgr.ReadCSV("DayTaskData", UpdataDayTaskData);
        }
    }

    /// <summary>
    /// Parses one DayTaskData row; the task ID, count, type and award ID are integers through
    /// GetInit.
    /// </summary>
    void UpdataDayTaskData(CSVNode node)
    {

        DayTaskConfigData data = new DayTaskConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("DayTaskID");
        data.nTaskID = GetInit(Text);

        Text = node.GetStringValue("DayTaskDes");
        data.strTaskDes = Text;

        Text = node.GetStringValue("DayTaskTimes");
        data.nTaskTimes = GetInit(Text);

        Text = node.GetStringValue("DayTaskType");
        data.nTaskType = GetInit(Text);

        Text = node.GetStringValue("AwardID");
        data.nAwardID = GetInit(Text);

        if (!mDicDayTaskConfigData.ContainsKey(data.nTaskID))
            mDicDayTaskConfigData.Add(data.nTaskID, data);
    }

    /// <summary>
    /// Loads BossTrackPathData once per instance, independently of the ordinary track table.
    /// </summary>
    public void LoadBossTrackPathConfigData()
    {
        if (!mIsLoadBossTrackPathConfigData)
        {
            mIsLoadBossTrackPathConfigData = true;
            mDicBossTrackPathConfigData.Clear();
            ReaderCSVMgr.ReadCSV("BossTrackPathData", UpdateBossTrackPathData);
        }
    }

    /// <summary>
    /// Boss track rows use the same parser as ordinary track rows and differ only in which
    /// dictionary receives them.
    /// </summary>
    private void UpdateBossTrackPathData(CSVNode node)
    {
        TrackPathConfigData data = getTrackPathCfgByNode(node);
        if(!mDicBossTrackPathConfigData.ContainsKey(data.nTrackId))
            mDicBossTrackPathConfigData.Add(data.nTrackId, data);
    }

    public void LoadTrackPathConfigData()
    {
        if (!mIsLoadTrackPathConfigData)
        {
            mIsLoadTrackPathConfigData = true;
            mDicTrackPathConfigData.Clear();
            ReaderCSVMgr.ReadCSV("TrackPathData", UpdataTrackPathConfigData);
        }
    }

    /// <summary>
    /// Shared parser for TrackPathData and BossTrackPathData rows. It reads the start pieces as one
    /// ';' list, then reads DiffNum further columns named Diff0, Diff1 and so on, each a ';' list
    /// of path IDs.
    /// </summary>
    TrackPathConfigData getTrackPathCfgByNode(CSVNode node)
    {
        TrackPathConfigData data = new TrackPathConfigData();
        string Text = string.Empty;

        //id
        Text = node.GetStringValue("id");
        data.nTrackId = GetInit(Text);
        //trackType
        Text = node.GetStringValue("trackType");
        data.nTrackType = GetInit(Text);
        //StartTrackPieceRoot
        Text = node.GetStringValue("StartTrackPieceRoot");
        data.nTrackStartRoot = GetInit(Text);
        //FristTrackPiece
        Text = node.GetStringValue("FristTrackPiece");
        // Each ';' entry becomes one int. An empty string gives a one-element array holding 0,
        // since Split returns a single empty entry and GetInit maps it to 0.
        string[] fristPieceArr = Text.Split(';');
        int nLength = fristPieceArr.Length;
        data.nFristTrackPiece = new int[nLength];
        for (int i = 0; i < nLength; i++)
        {
            data.nFristTrackPiece[i] = GetInit(fristPieceArr[i]);
        }

        // DiffNum is both stored and used as the column count: 3 reads Diff0, Diff1 and Diff2. A
        // blank DiffNum gives 0, and no path columns are read.
        Text = node.GetStringValue("DiffNum");
        nLength = GetInit(Text);
        data.nDiffTrackNum = nLength;

        for (int i = 0; i < nLength; i++)
        {
            Text = node.GetStringValue("Diff" + i);
            // An empty DiffN column is logged and skipped. mDifficultyPaths can then hold fewer
            // arrays than nDiffTrackNum, and each later column lands one index lower for every
            // column skipped before it.
            if (!string.IsNullOrEmpty(Text))
            {
                string[] pathArr = Text.Split(';');
                int nPathLength = pathArr.Length;

                int[] pathIdArr = new int[nPathLength];
                for (int j = 0; j < nPathLength; j++)
                {
                    pathIdArr[j] = GetInit(pathArr[j]);
                }

                // The list is created only when the first non-empty path column is found.
                if(null == data.mDifficultyPaths)
                    data.mDifficultyPaths = new List<int[]>();

                data.mDifficultyPaths.Add(pathIdArr);
            }
            else
            {
                Debug.LogError("path error id = " + data.nTrackId);
            }
        }

        return data;
    }

    /// <summary>
    /// Ordinary track rows, keyed by track ID; the first row for an ID wins.
    /// </summary>
    void UpdataTrackPathConfigData(CSVNode node)
    {
        TrackPathConfigData data = getTrackPathCfgByNode(node);
        if (!mDicTrackPathConfigData.ContainsKey(data.nTrackId))
            mDicTrackPathConfigData.Add(data.nTrackId, data);
    }

    /// <summary>
    /// Loads FubenData once per instance.
    /// </summary>
    public void LoadFbConfigData()
    {
        if (!mIsLoadFbConfigData)
        {
            mIsLoadFbConfigData = true;
            mDicFbConfigData.Clear();
            ReaderCSVMgr.ReadCSV("FubenData", UpdataFubenConfigData);
        }
    }

    /// <summary>
    /// Parses one FubenData row. Besides scalar fields, it splits the path type list, four consume
    /// lists, and a distance-banded table of speed, obstacle damage and score ratio.
    /// </summary>
    void UpdataFubenConfigData(CSVNode node)
    {

        FubenConfigData data = new FubenConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("FbID");
        data.nLevelID = GetInit(Text);
        
        Text = node.GetStringValue("FbName");
        data.strFbName = Text;

        Text = node.GetStringValue("LevelLength");
        data.nLevelLength = GetInit(Text);

        // FbPaths is a ';' list of path types. nFbPathNum mirrors its length and is 0 when the
        // cell is empty.
        Text = node.GetStringValue("FbPaths");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split(';');
            int nLength = pathArr.Length;
            data.nFbPathNum = nLength;
            data.nFbPathTypes = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.nFbPathTypes[i] = GetInit(pathArr[i]);
            }
        }
        else
        {
            data.nFbPathNum = 0;
        }

        Text = node.GetStringValue("FbOpenCondition");
        data.nFbOpenConditionID = GetInit(Text);

        Text = node.GetStringValue("FubenType");
        data.nFbType = GetInit(Text);
        
        Text = node.GetStringValue("QTECount");
        data.qteCount = GetInit(Text);

        Text = node.GetStringValue("FristPassAwardID");
        data.nFristPassAwardID = GetInit(Text);

        Text = node.GetStringValue("PassAwardID3");
        data.nPassAwardID3 = GetInit(Text);

        Text = node.GetStringValue("PassAwardID2");
        data.nPassAwardID2 = GetInit(Text);

        Text = node.GetStringValue("PassAwardID1");
        data.nPassAwardID1 = GetInit(Text);

        Text = node.GetStringValue("LevelRotateAngle");
        // The rotation angle is a float parsed with the invariant culture.
        data.fLevelRotateAngle = GetFloat(Text);

        Text = node.GetStringValue("FristPassAwardID");
        Text = node.GetStringValue("OneKeyCompleteConsume");
        // The one-key and normal consume PelriMex and counts are four separate ';' lists. Each is
        // assigned only when its cell is non-empty.
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split(';');
            int nLength = pathArr.Length;
            data.OneKeyCompConsumePelrimex = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.OneKeyCompConsumePelrimex[i] = GetInit(pathArr[i]);
            }
        }
        
        Text = node.GetStringValue("OnekeyComNum");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split(';');
            int nLength = pathArr.Length;
            data.OneKeyCompConsumeNumbers = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.OneKeyCompConsumeNumbers[i] = GetInit(pathArr[i]);
            }
        }

        Text = node.GetStringValue("NormalCompleteConsume");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split(';');
            int nLength = pathArr.Length;
            data.NormalCompConsumePelrimex = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.NormalCompConsumePelrimex[i] = GetInit(pathArr[i]);
            }
        }

        Text = node.GetStringValue("NormalComNum");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split(';');
            int nLength = pathArr.Length;
            data.NormalCompConsumeNumbers = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.NormalCompConsumeNumbers[i] = GetInit(pathArr[i]);
            }
        }

        Text = node.GetStringValue("Distance");
        // Distance holds bands such as "0-500;500-1000;1000-0". Speed, ObstacleHurt and ScoreRatio
        // each give one value per band, so with Speed "10;12;15" the third band starts at 1000
        // with speed 15. The whole block is skipped when Distance is empty.
        if (!string.IsNullOrEmpty(Text))
        {
            string[] rangeArr = Text.Split(';');
            string[] childArr = null;
            int nLength = rangeArr.Length;

            Text = node.GetStringValue("Speed");
            string[] speedArr = Text.Split(';');
            // A Speed list of a different length is logged, and the band arrays are not created.
            if (speedArr.Length != nLength)
            {
                Debug.LogError("Get Speed Config Error!! LevelId : " + data.nLevelID);
            }
            else
            {
                data.bEnd = new bool[nLength];
                data.minDistance = new int[nLength];
                data.maxDistance = new int[nLength];
                data.speeds = new int[nLength];
            }

            if (!string.IsNullOrEmpty(Text))
            {
                for (int i = 0; i < nLength; i++)
                {
                    childArr = rangeArr[i].Split('-');
                    // A band without exactly one '-' is logged, and its slots keep their default
                    // values.
                    if (childArr.Length != 2)
                    {
                        Debug.LogError("no data !!");
                    }
                    else
                    {
                        data.minDistance[i] = GetInit(childArr[0]);
                        data.maxDistance[i] = GetInit(childArr[1]);
                        data.speeds[i] = GetInit(speedArr[i]);
                        // A maximum of 0 marks an open-ended band, so in the example only the
                        // third band has bEnd true.
                        data.bEnd[i] = GetInit(childArr[1]) == 0 ? true : false;
                    }
                }
            }

            Text = node.GetStringValue("ObstacleHurt");
            speedArr = Text.Split(';');
            // ObstacleHurt must give one value per band, or it is logged and obstacleHurts stays
            // unassigned. ScoreRatio below follows the same rule for scoreRatios.
            if (speedArr.Length != nLength)
            {
                Debug.LogError("Get ObstacleHurt Config Error!! LevelId : " + data.nLevelID);
            }
            else
            {
                data.obstacleHurts = new int[nLength];
                for (int i = 0; i < data.obstacleHurts.Length; i++)
                {
                    data.obstacleHurts[i] = GetInit(speedArr[i]);
                }
            }

            Text = node.GetStringValue("ScoreRatio");
            speedArr = Text.Split(';');
            if (speedArr.Length != nLength)
            {
                Debug.LogError("Get ScoreRatio Config Error!! LevelId : " + data.nLevelID);
            }
            else
            {
                data.scoreRatios = new int[nLength];
                for (int i = 0; i < data.scoreRatios.Length; i++)
                {
                    data.scoreRatios[i] = GetInit(speedArr[i]);
                }
            }
        }

        // Keyed by the FbID column; the first row for a level wins.
        if (!mDicFbConfigData.ContainsKey(data.nLevelID))
            mDicFbConfigData.Add(data.nLevelID, data);
    }

    /// <summary>
    /// Loads LevelTaskConfigData once per instance.
    /// </summary>
    public void LoadLevelTaskConfigData()
    {
        if (!mIsLoadLevelTaskConfigData)
        {
            mIsLoadLevelTaskConfigData = true;
            mDicLevelTaskConfigData.Clear();

            ReaderCSVMgr.ReadCSV("LevelTaskConfigData", UpdataLevelTaskConfigData);
        }
    }

    /// <summary>
    /// Parses one LevelTaskConfigData row into the nested per-level task table.
    /// </summary>
    void UpdataLevelTaskConfigData(CSVNode node)
    {
        LevelTaskConfigData data = new LevelTaskConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("LevelID");
        data.levelId = GetInit(Text);

        Text = node.GetStringValue("TaskID");
        data.configTaskID = GetInit(Text);
        // taskId starts as a copy of configTaskID, so both hold the configured task ID once
        // loading ends.
        data.taskId = data.configTaskID;

        Text = node.GetStringValue("TaskType");
        data.taskType = GetInit(Text);

        Text = node.GetStringValue("TaskDesc");
        data.taskDesc = Text;

        Text = node.GetStringValue("CompleteCondition");
        data.completeCondition = Text;

        Text = node.GetStringValue("LastWord");
        data.lastWord = Text;

        // The first row for a level creates that level's inner dictionary. Within a level, a
        // repeated task ID replaces the earlier row through the indexer, so the last row wins
        // here, unlike most tables in this class.
        if (!mDicLevelTaskConfigData.ContainsKey(data.levelId))
        {
            Dictionary<int, LevelTaskConfigData> dic = new Dictionary<int, LevelTaskConfigData>();
            dic[data.taskId] = data;
            mDicLevelTaskConfigData[data.levelId] = dic;

        }
        else
        {
            mDicLevelTaskConfigData[data.levelId][data.taskId] = data;
        }
    }


    /// <summary>
    /// Loads TollgateTaskConfigData once per instance.
    /// </summary>
    public void LoadTgTaskConfigData()
    {
        if (!mIsLoadTgTaskConfigData)
        {
            mIsLoadTgTaskConfigData = true;
            mDicTgTaskConfigData.Clear();
            ReaderCSVMgr.ReadCSV("TollgateTaskConfigData", UpdataTgTaskConfigData);
        }
    }

    /// <summary>
    /// Parses one TollgateTaskConfigData row into a level ID, description and award ID, keyed by
    /// TollgateTaskID.
    /// </summary>
    void UpdataTgTaskConfigData(CSVNode node)
    {

        TollgateTaskConfigData data = new TollgateTaskConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("TollgateTaskID");
        data.nTollgateTaskID = GetInit(Text);

        Text = node.GetStringValue("LevelID");
        data.nLevelID = GetInit(Text);

        Text = node.GetStringValue("TollgateTaskDes");
        data.strTollgateTaskDes = Text;

        Text = node.GetStringValue("AwardID");
        data.nAwardID = GetInit(Text);

        if (!mDicTgTaskConfigData.ContainsKey(data.nTollgateTaskID))
            mDicTgTaskConfigData.Add(data.nTollgateTaskID, data);
    }


    /// <summary>
    /// Loads TrackDistanceRate once per instance.
    /// </summary>
    public void LoadTrackScoreStageConfigData()
    {
        if (!mIsLoadDicTrackDistanceRateConfigData)
        {
            mIsLoadDicTrackDistanceRateConfigData = true;
            mDicTrackDistanceRateConfigData.Clear();
            ReaderCSVMgr.ReadCSV("TrackDistanceRate", UpdataTrackScoreStageConfigData);
        }
    }

    /// <summary>
    /// Parses one TrackDistanceRate row into distance stages, each with its own rate.
    /// </summary>
    void UpdataTrackScoreStageConfigData(CSVNode node)
    {

        TrackDistanceRateConfigData data = new TrackDistanceRateConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("TrackScroeType");
        data.nTrackScoreId = GetInit(Text);

        Text = node.GetStringValue("TrackScoreStage");
        // TrackScoreStage is a ';' list of "min-max" stages, paired by position with
        // preDistanceRate. "0-100;100-0" with "10;20" gives stage 0 to 100 at rate 10, then stage
        // 100 onward at rate 20.
        if (!string.IsNullOrEmpty(Text))
        {
            string[] ArrCount = Text.Split(';');
            string[] splitArr = null;
            int nLength = ArrCount.Length;
            
            Text = node.GetStringValue("preDistanceRate");
            string[] ratios = Text.Split(';');
            // If the counts differ, the ID is logged and the stage arrays stay unassigned; the row
            // is still stored.
            if (ratios.Length != nLength)
            {
                Debug.LogError("trackscoreID is error = " + data.nTrackScoreId);
            }
            else
            {
                data.nMinDistanceStage = new int[nLength];
                data.nMaxDistanceStage = new int[nLength];
                data.nRate = new int[nLength];
                data.bEndless = new bool[nLength];

                for (int i = 0; i < nLength; i++)
                {
                    splitArr = ArrCount[i].Split('-');
                    // A stage that does not split into two parts is logged and skipped, leaving
                    // that index at 0 and false.
                    if (splitArr.Length != 2)
                    {
                        Debug.LogError("trackscoreID is error = " + data.nTrackScoreId);
                        continue;
                    }

                    data.nMinDistanceStage[i] = GetInit(splitArr[0]);
                    data.nMaxDistanceStage[i] = GetInit(splitArr[1]);
                    // A maximum of 0 or below marks the stage as endless, so in the example only
                    // the second stage is endless.
                    data.bEndless[i] = data.nMaxDistanceStage[i] > 0 ? false : true;
                    data.nRate[i] = GetInit(ratios[i]);
                }
            }
        }

        if (!mDicTrackDistanceRateConfigData.ContainsKey(data.nTrackScoreId))
            mDicTrackDistanceRateConfigData.Add(data.nTrackScoreId, data);
    }

    /// <summary>
    /// Loads LevelAward once per instance.
    /// </summary>
    public void LoadLevelAwardConfigData()
    {
        if (!mIsLoadLevelAwardConfigData)
        {
            mIsLoadLevelAwardConfigData = true;
            mDicLevelAwardConfigData.Clear();
            ReaderCSVMgr.ReadCSV("LevelAward", UpdateLevelAwardConfigData);
        }
    }

    /// <summary>
    /// AwardItemID and AwardNumber are split into separate arrays that pair by position. Their
    /// lengths are not compared, and an empty cell leaves its array unassigned.
    /// </summary>
    void UpdateLevelAwardConfigData(CSVNode node)
    {
        LevelAwardData data = new LevelAwardData();

        string Text = string.Empty;

        Text = node.GetStringValue("LevelId");
        data.LevelId = GetInit(Text);

        Text = node.GetStringValue("AwardItemID");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] itemArr = Text.Split(';');
            int itemLenth = itemArr.Length;
            data.AwardItems = new int[itemLenth];
            for (int i = 0; i < itemLenth; i++)
            {
                data.AwardItems[i] = GetInit(itemArr[i]);
            }
        }

        Text = node.GetStringValue("AwardNumber");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] AwardNumberArr = Text.Split(';');
            int AwardNumberLength = AwardNumberArr.Length;
            data.AwardNumbers = new int[AwardNumberLength];
            for (int i = 0; i < AwardNumberLength; i++)
            {
                data.AwardNumbers[i] = GetInit(AwardNumberArr[i]);
            }
        }

        // Keyed by LevelId; the first row for a level wins.
        if (!mDicLevelAwardConfigData.ContainsKey(data.LevelId))
        mDicLevelAwardConfigData.Add(data.LevelId, data);
    }


    /// <summary>
    /// Loads LevelConsume once per instance.
    /// </summary>
    public void LoadLevelConsumeConfig()
    {
        if (!mIsLoadLevelConsumeConfigData)
        {
            mIsLoadLevelConsumeConfigData = true;
            mDicLevelConsumeConfigData.Clear();
            ReaderCSVMgr.ReadCSV("LevelConsume", UpdateLevelConsumeConfigData);
        }
    }

    void UpdateLevelConsumeConfigData(CSVNode node)
    {
        LevelConsumeData data = new LevelConsumeData();

        string Text = string.Empty;

        Text = node.GetStringValue("LevelId");
        data.LevelId = GetInit(Text);

        // The consume PelriMex and counts are split separately. Each array is assigned only when its
        // cell is non-empty.
        Text = node.GetStringValue("OneKeyCompleteConsume");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] ConsumeArr = Text.Split(';');
            int nLength = ConsumeArr.Length;
            data.OneKeyCompConsumePelrimex = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.OneKeyCompConsumePelrimex[i] = GetInit(ConsumeArr[i]);
            }
        }

        Text = node.GetStringValue("OnekeyComNum");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] ConsumeArr = Text.Split(';');
            int nLength = ConsumeArr.Length;
            data.OneKeyCompConsumeNumbers = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.OneKeyCompConsumeNumbers[i] = GetInit(ConsumeArr[i]);
            }
        }

        Text = node.GetStringValue("NormalCompleteConsume");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] ConsumeArr = Text.Split(';');
            int nLength = ConsumeArr.Length;
            data.NormalCompConsumePelrimex = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.NormalCompConsumePelrimex[i] = GetInit(ConsumeArr[i]);
            }
        }

        Text = node.GetStringValue("NormalComNum");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] ConsumeArr = Text.Split(';');
            int nLength = ConsumeArr.Length;
            data.NormalCompConsumeNumbers = new int[nLength];
            for (int i = 0; i < nLength; i++)
            {
                data.NormalCompConsumeNumbers[i] = GetInit(ConsumeArr[i]);
            }
        }
        // Keyed by LevelId; a repeated level is dropped.
        if (!mDicLevelConsumeConfigData.ContainsKey(data.LevelId))
            mDicLevelConsumeConfigData.Add(data.LevelId, data);

    }


    public void LoadLetterNameConfigData()
    {
        // Guarded by the table being non-empty, so an empty file is reread on each call.
        if (mDicLetterNameConfigData.Count > 0)
        {
            return;
        }

        mDicLetterNameConfigData.Clear();
        ReaderCSVMgr.ReadCSV("LetterName", UpdateLetterNameConfigData);
    }

    /// <summary>
    /// Parses one LetterName row into an ID and name; the first row for an ID wins.
    /// </summary>
    void UpdateLetterNameConfigData(CSVNode node)
    {

        LetterNameConfigData data = new LetterNameConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("ID");
        data.nLetterId = GetInit(Text);

        Text = node.GetStringValue("name");
        data.strLetterName = Text;

        if (!mDicLetterNameConfigData.ContainsKey(data.nLetterId))
            mDicLetterNameConfigData.Add(data.nLetterId, data);
    }


    /// <summary>
    /// Loads ComboConfig once per instance.
    /// </summary>
    public void LoadComboConfigData()
    {
        if (!mIsLoadComboConfigData)
        {
            mIsLoadComboConfigData = true;
            mLstComboConfigData.Clear();
            ReaderCSVMgr.ReadCSV("ComboConfig", UpdateComboConfigData);
        }
    }

    /// <summary>
    /// Appends one ComboConfig row to the list with no key or duplicate check, so list order is
    /// file order.
    /// </summary>
    void UpdateComboConfigData(CSVNode node)
    {

        ComboConfigData data = new ComboConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("StageID");
        data.nStageId = GetInit(Text);

        Text = node.GetStringValue("Stage");
        data.nStageValue = GetInit(Text);

        Text = node.GetStringValue("StageAward");
        data.nAwardId = GetInit(Text);

        Text = node.GetStringValue("Ratio");
        // Ratio and InterruptProp are floats read with the invariant culture, so "0.25" stays 0.25
        // under any device locale.
        data.fRatio = GetFloat(Text);

        Text = node.GetStringValue("InterruptProp");
        data.fInterruptProp = GetFloat(Text);

        mLstComboConfigData.Add(data);
    }




	public void LoadLotteryData()
	{
		// Guarded by the table being non-empty.
		if (mDicLotteryConfigData.Count > 0)
		{
			return;
		}
		
		mDicLotteryConfigData.Clear();
		ReaderCSVMgr.ReadCSV("LotteryData", UpdateLotteryData);
	}
	
	/// <summary>
	/// Parses one LotteryData row describing a gift, its cost type and the item it grants.
	/// </summary>
	void UpdateLotteryData(CSVNode node)
	{
		
		LotteryConfigData data = new LotteryConfigData();
		
		string Text = string.Empty;
		
		Text = node.GetStringValue("gift_id");
		data.gift_id = GetInit(Text);

		Text = node.GetStringValue("order");
		data.order = GetInit(Text);

		Text = node.GetStringValue("visible");
		// visible is true only when the cell is 1.
		data.visible = (GetInit(Text) == 1)?true:false;
		
		Text = node.GetStringValue("lottery_name");
		data.lottery_name = Text;
		
		Text = node.GetStringValue("cost_by");
		// The cell value is shifted down by one before the cast: 1 maps to enum value 0, 2 to 1,
		// and a blank cell to -1.
		data.cost_by = (COST_BY_TYPE)(GetInit(Text) - 1);
		
		Text = node.GetStringValue("item_type");
		// item_type is cast without any offset, unlike cost_by.
		data.item_type = (ITEM_TYPE)GetInit(Text);
		
		Text = node.GetStringValue("item_id");
		data.item_id = GetInit(Text);
		
		Text = node.GetStringValue("item_count");
		data.item_count = GetInit(Text);

		Text = node.GetStringValue("icon");
		data.icon = Text;

		// A repeated gift_id is logged and the later row is dropped.
		if (mDicLotteryConfigData.ContainsKey(data.gift_id))
		{
			Debug.LogError("the gift id of the Lottery config should not be the same..");
			return;
		}
		mDicLotteryConfigData.Add(data.gift_id, data);
	}


	public void LoadSuperGiftData()
	{
		// Guarded by the table being non-empty.
		if (mDicSuperGiftData.Count > 0)
		{
			return;
		}
		
		mDicSuperGiftData.Clear();
		ReaderCSVMgr.ReadCSV("SuperGiftData", UpdateSuperGiftData);
	}
	
	/// <summary>
	/// Parses one SuperGiftData row, including its display flags and carousel timing.
	/// </summary>
	void UpdateSuperGiftData(CSVNode node)
	{
		
		SuperGiftConfigData data = new SuperGiftConfigData();
		
		string Text = string.Empty;
		
		Text = node.GetStringValue("SuperGiftId");
		data.SuperGiftId = GetInit(Text);
		
		Text = node.GetStringValue("titleSpriteName");
		data.titleSpriteName = Text;
		
		Text = node.GetStringValue("giftName");
		data.shopGiftName = Text;
		
		Text = node.GetStringValue("AwardID");
		data.nAwardID = GetInit(Text);
		
		Text = node.GetStringValue("limit");
		data.limit_time = GetInit(Text);
		
		Text = node.GetStringValue("order");
		data.order = GetInit(Text);
		
		Text = node.GetStringValue("IsShow");
		// IsShow and IsCarousel are true only for the value 1.
		data.mIsShow = (GetInit(Text) == 1);

		Text = node.GetStringValue("IsCarousel");
		data.mIsCarousel = (GetInit(Text) == 1);
		
		Text = node.GetStringValue("CarouselStartTime");
		// System.Convert.ToDateTime parses with the current culture. Unlike GetInit, it throws
		// FormatException on text it cannot read instead of falling back to a default.
		data.mCarouselStartTime = System.Convert.ToDateTime(Text);
		
		Text = node.GetStringValue("CarouselLastTime");
		// The carousel duration and icon stay time are whole numbers read through GetInit.
		data.mCarouselLastTime = GetInit(Text);
		
		Text = node.GetStringValue("IconStayTime");
		data.mIconLastTime = GetInit(Text);

        // The comparison is on text, so only the exact string "1" turns the effect on; " 1" would
        // leave it off.
        data.mIsShowEffect = node.GetStringValue("IsShowEffect") == "1";

		// A repeated SuperGiftId is logged and the later row is dropped.
		if (mDicSuperGiftData.ContainsKey(data.SuperGiftId))
		{
			Debug.LogError("the gift id of the super gift config should not be the same..");
			return;
		}
		mDicSuperGiftData.Add(data.SuperGiftId, data);
	}

    #region 新pvp关卡

    public void LoadPVPSceneConfig()
    {
        // Guarded by the table being non-empty.
        if (mPVPSceneConfigData.Count > 0)
        {
            return;
        }

        mPVPSceneConfigData.Clear();
        ReaderCSVMgr.ReadCSV("PVPSceneConfig", InitPVPSceneConfigData);
    }

    /// <summary>
    /// Parses one PVPSceneConfig row. Every column is an integer read through GetInit, so blank
    /// cells become 0.
    /// </summary>
    void InitPVPSceneConfigData(CSVNode node)
    {
        PVPSceneConfigData data = new PVPSceneConfigData();

        data.id = GetInit(node.GetStringValue("ID"));

        data.type = GetInit(node.GetStringValue("type"));

        data.consume_count = GetInit(node.GetStringValue("consume_count"));

        data.reward_count = GetInit(node.GetStringValue("reward_count"));
        
        data.reward_pointscore = GetInit(node.GetStringValue("reward_pointscore"));
        data.coin_pickup_prop = GetInit(node.GetStringValue("CoinPickUpProp"));

        data.star_pickup_prop = GetInit(node.GetStringValue("StarPickUpProp"));

        data.tear_card_pickup_prop = GetInit(node.GetStringValue("TearCardSuccessProp"));

        data.boost_pickup_prop = GetInit(node.GetStringValue("BoostPickUpProp"));

        // Dictionary.Add throws on a repeated ID, so PelriMex in this table must be unique.
        mPVPSceneConfigData.Add(data.id, data);
    }

    #endregion

    #region quiz data
    public void LoadQuizData()
    {
        // Guarded by the table being non-empty.
        if (mQuizConfigData.Count > 0)
        {
            return;
        }
        mQuizConfigData.Clear();
        ReaderCSVMgr.ReadCSV("QuizData", UpdateQuizData);
    }
    /// <summary>
    /// Parses one QuizData row with its answer and the three reward amounts.
    /// </summary>
    void UpdateQuizData(CSVNode node)
    {
        QuizConfigData data = new QuizConfigData();
        string Text = string.Empty;
        Text = node.GetStringValue("QuizID");
        data.quizID = GetInit(Text);
        Text = node.GetStringValue("QuizText");
        data.quizText = Text;
        Text = node.GetStringValue("RightAnswer");
        data.rightAnswer = GetInit(Text);
        Text = node.GetStringValue("ScoreReward");
        data.scoreReward = GetInit(Text);
        Text = node.GetStringValue("EnergyReward");
        data.energeReward = GetInit(Text);
        Text = node.GetStringValue("GoldReward");
        data.goldReward = GetInit(Text);
        Text = node.GetStringValue("AnswerObjectType");
        data.AnswerObjectType = GetInit(Text);
        // A repeated quizID is logged and the later row is dropped.
        if (!mQuizConfigData.ContainsKey(data.quizID))
            mQuizConfigData.Add(data.quizID, data);
        else
        {
            Debug.LogError("the quizID of the quiz data config should not be the same..");
            return;
        }
    }
    #endregion

    #region Levelingdata 
    /// <summary>
    /// No guard: each call clears the table and rereads PVPLevel.
    /// </summary>
    public void LoadPvpLevelData()
    {
       mPvpLevelConfigData.Clear();
        ReaderCSVMgr.ReadCSV("PVPLevel", UpdatePvpLevelData);
        
    }
    /// <summary>
    /// Parses one PVPLevel row into the experience needed for that level.
    /// </summary>
    void UpdatePvpLevelData(CSVNode node)
    {
        PVPLevel data = new PVPLevel();
        data.expNeed = GetInit(node.GetStringValue("ExpNeed"));
        data.iLevel = GetInit(node.GetStringValue("LevelId"));
        // Keyed by LevelId through Add, which throws if a level appears twice.
        mPvpLevelConfigData.Add(data.iLevel, data);
    }
    #endregion

    #region Mystery box
    public void LoadMysteryBoxPropData()
    {
        // Guarded by the table being non-empty.
        if (mMysteryBoxPropData.Count > 0)
        {
            return;
        }

        mMysteryBoxPropData.Clear();
        ReaderCSVMgr.ReadCSV("MysteryBoxProp", UpdateMysteryBoxPropData);
    }

    /// <summary>
    /// Parses one MysteryBoxProp row into parallel item lists, drop ranges, model names and info
    /// texts.
    /// </summary>
    void UpdateMysteryBoxPropData(CSVNode node)
    {

        Mystery_Box_Prop data = new Mystery_Box_Prop();

        string Text = string.Empty;

        Text = node.GetStringValue("id");
        // The id column is shifted down by one before the cast: id 1 maps to enum value 0, and a
        // blank id to -1.
        data.type = (Mystery_Box_Prop.MYSTERY_BOX_TYPE)(GetInit(Text)-1);

        // A single separator array is shared by every list cell in this row.
        char[] splitList = { ';' };

        Text = node.GetStringValue("types");
        data.itemTypes = SerializeUtil.GetListBySplit<int>(Text, splitList);

        Text = node.GetStringValue("items");
        data.items = SerializeUtil.GetListBySplit<int>(Text, splitList);

        Text = node.GetStringValue("nums");
        data.nums = SerializeUtil.GetListBySplit<int>(Text, splitList);

        // props holds ';' separated "start-end" ranges, so "0-30;30-100" gives the ranges (0,30)
        // and (30,100). Empty entries, such as one left by a trailing ';', are skipped. An empty
        // cell leaves an empty list rather than null.
        Text = node.GetStringValue("props");
        data.props = new List<Mystery_Box_Prop.RANGE_NUM>();
        if (!string.IsNullOrEmpty(Text))
        {
            string[] propTypes = Text.Split(splitList[0]);
            for (int i = 0; i < propTypes.Length; ++i)
            {
                if (!string.IsNullOrEmpty(propTypes[i]))
                {
                    string[] nums = propTypes[i].Split('-');

                    Mystery_Box_Prop.RANGE_NUM _range = new Mystery_Box_Prop.RANGE_NUM();
                    _range.startNum = GetInit(nums[0]);
                    _range.endNum = GetInit(nums[1]);
                    data.props.Add(_range);
                }
            }
        }


        Text = node.GetStringValue("models");
        data.models = SerializeUtil.GetListBySplit<string>(Text, splitList);

        Text = node.GetStringValue("infos");
        data.infos = SerializeUtil.GetListBySplit<string>(Text, splitList);

        // Each "$$$" in an info string becomes a line break, so one cell can carry multi-line
        // text.
        for (int i = 0; i < data.infos.Length; ++i)
        {
            data.infos[i] = data.infos[i].Replace("$$$", "\n");
        }

        // Keyed by box type; a repeated type is logged and dropped.
        if (!mMysteryBoxPropData.ContainsKey(data.type))
        {
            mMysteryBoxPropData.Add(data.type, data);
        }
        else
        {
            Debug.LogError("The id of the mysteryBoxProp data config should not be the same..");
            return;
        }
    }
	#endregion    

    #region  随机关卡配置
    public void LoadCreateRoadConfigData()
    {
        // Reads CreateRoadConfig only while the list is empty. Rows are only ever appended, so no
        // Clear is needed here.
        if (mCreateRoadConfigs.Count <= 0)
        {
            ReaderCSVMgr.ReadCSV("CreateRoadConfig", UpdateCreateRoadConfigData);
        }
    }

    /// <summary>
    /// Parses one CreateRoadConfig row into obstacle, coin and prop placements, then appends it to
    /// mCreateRoadConfigs.
    /// </summary>
    void UpdateCreateRoadConfigData(CSVNode node)
    {
        CreateRoadConfigData data = new CreateRoadConfigData();
        string Text = string.Empty;

        Text = node.GetStringValue("RoadName");
        data.strRoadName = Text;

        //障碍物type
        Text = node.GetStringValue("ObstacleID");
        //路面上的障碍物
        if (!string.IsNullOrEmpty(Text))
        {
            string[] obstacleIDArr = Text.Split(';');
            int ncount = obstacleIDArr.Length;

            //障碍坐标
            Text = node.GetStringValue("ObstacleCoord");
            // Obstacle PelriMex are ';' separated, but coordinates are '|' separated, each written
            // "(x;y;z)". For example, "(1;0;2.5)|(0;0;4)" holds two positions.
            string[] obstacleArr = Text.Split('|');
            int nLength = obstacleArr.Length;

            // If the ID and coordinate counts differ, the mismatch is logged and both obstacle
            // arrays stay unassigned.
            if (ncount != nLength)
            {
                Debug.LogError("is error CreateRoadConfig");
            }
            else
            {
                data.nObstaclePelriMex = new int[ncount];
                data.nObstacleCoords = new Vector3[nLength];

                for (int i = 0; i < ncount; i++)
                {
                    data.nObstaclePelriMex[i] = GetInit(obstacleIDArr[i]);

                    // Parentheses are stripped before the split on ';', so "(1;0;2.5)" becomes x
                    // 1, y 0, z 2.5.
                    obstacleArr[i] = obstacleArr[i].Replace("(", string.Empty);
                    obstacleArr[i] = obstacleArr[i].Replace(")", string.Empty);

                    Debug.LogError(obstacleArr[i]);
                    string[] temp = obstacleArr[i].Split(';');
                    // A coordinate without exactly three parts is logged and left at the Vector3
                    // default of (0,0,0).
                    if (temp.Length != 3)
                    {
                        Debug.LogError("is error ObstacleCoord");
                    }
                    else
                    {
                        Vector3 location = new Vector3(GetFloat(temp[0]), GetFloat(temp[1]), GetFloat(temp[2]));
                        data.nObstacleCoords[i] = location;
                    }
                }
            }
        }

        //get数量
        Text = node.GetStringValue("CoinNum");
        // CoinNum must equal both the number of '|' separated coordinates and the number of ';'
        // separated rotations. For example, 2 with "(0;0;1)|(0;0;3)" and "0;90" places two coins.
        // Any mismatch is logged and leaves the coin arrays unassigned.
        if (!string.IsNullOrEmpty(Text))
        {
            int coinNum = GetInit(Text);
            //坐标
            Text = node.GetStringValue("CoinCoord");
            string[] coinArr = Text.Split('|');
            int coinLength = coinArr.Length;
            Text = node.GetStringValue("CoinRoatation");

            //角度
            string[] coinRotationArr = Text.Split(';');
            int coinRotationLength = coinRotationArr.Length;

            if (coinNum != coinLength || coinNum != coinRotationLength)
            {
                Debug.LogError("is error Coin");
            }
            else
            {
                data.nCoinNum = coinNum;
                data.nCoinCoords = new Vector3[coinNum];
                data.nCoinRotation = new int[coinNum];
                for (int i = 0; i < coinNum; i++)
                {
                    coinArr[i] = coinArr[i].Replace("(", string.Empty);
                    coinArr[i] = coinArr[i].Replace(")", string.Empty);

                    string[] temp = coinArr[i].Split(';');
                    if (temp.Length != 3)
                    {
                        Debug.LogError("is error CoinCoord");
                    }
                    else
                    {
                        Vector3 location = new Vector3(GetFloat(temp[0]), GetFloat(temp[1]), GetFloat(temp[2]));
                        data.nCoinCoords[i] = location;
                    }
                    // The rotation is stored even when that coin's coordinate was malformed.
                    data.nCoinRotation[i] = GetInit(coinRotationArr[i]);
                }
            }
        }
        else
        {
            data.nCoinNum = 0;
        }

        Text = node.GetStringValue("PropID");
        // A blank PropID leaves both prop arrays unassigned.
        if (!string.IsNullOrEmpty(Text))
        {
            string[] propertyIDArr = Text.Split(';');
            int ncount = propertyIDArr.Length;

            Text = node.GetStringValue("PropCoord");
            //坐标
            string[] obstacleArr = Text.Split('|');
            int nLength = obstacleArr.Length;

            // Prop PelriMex and '|' separated coordinates must pair one to one, as with obstacles.
            if (ncount != nLength)
            {
                Debug.LogError("is error Prop");
            }
            else
            {
                data.nPropPelriMex = new int[ncount];
                data.nPropCoords = new Vector3[nLength];

                for (int i = 0; i < ncount; i++)
                {
                    data.nPropPelriMex[i] = GetInit(propertyIDArr[i]);
                    obstacleArr[i] = obstacleArr[i].Replace("(", string.Empty);
                    obstacleArr[i] = obstacleArr[i].Replace(")", string.Empty);

                    string[] temp = obstacleArr[i].Split(';');
                    if (temp.Length != 3)
                    {
                        Debug.LogError("is error CoinCoord");
                    }
                    else
                    {
                        Vector3 location = new Vector3(GetFloat(temp[0]), GetFloat(temp[1]), GetFloat(temp[2]));
                        data.nPropCoords[i] = location;
                    }
                }
            }
        }

        Text = node.GetStringValue("SrcRoadName");
        data.strSrcRoadName = Text;

        // Every row is appended in file order, whatever its placements parsed to.
        mCreateRoadConfigs.Add(data);
    }

    #endregion

    #region 猎杀预制数据
    /// <summary>
    /// Builds mPackageRoadConfigData from a Resources text asset instead of a CSV reader. Each line
    /// holds a road ID followed by comma separated pairs of state and placement data. If the asset
    /// is missing, nothing is loaded, and because the table stays empty the next call tries again.
    /// </summary>
    public void LoadPackageRoadDataConfigData()
    {
        if (mPackageRoadConfigData.Count > 0)
        {
            return;
        }

        mPackageRoadConfigData.Clear();

        string keyStr = "NewConfigs/ReadlyRoadText";
        // Resources.Load returns the asset at this path, and the as-cast gives null if there is
        // none or it is not a TextAsset.
        TextAsset ta = Resources.Load(keyStr, typeof(TextAsset)) as TextAsset;

        if (null != ta)
        {
            List<ReadlyRoadBaseDate> lst = new List<ReadlyRoadBaseDate>();
           
            string line = ta.text;
            string[] lines = line.Split('\n');
            int nCount = lines.Length;


            for(int i = 0; i < nCount; i++)
            {
                string str =  lines[i];
                // Lines are split on '\n', and each line looks like
                // "roadId,state,groups,state,groups". strList[0] is the road ID, and each later
                // pair fills one state.
                string[] strList = str.Split(',');

                ReadlyRoadBaseDate data = new ReadlyRoadBaseDate();
                data.nRoadID = GetInit(strList[0]);

                data.mDicReadlyRoadDates = new Dictionary<eSaveRoadState, List<PackageRoadBaseData>>();

                // k walks the pairs: index 1 is a state and index 2 its groups, then 3 and 4, and
                // so on. A line holding only an ID, such as an empty last line, runs no pairs and
                // is never registered.
                for (int k = 1; k < strList.Length; k += 2)
                {
                    string str1 = strList[k];
                    string str2 = strList[k + 1];

                    eSaveRoadState keyState = (eSaveRoadState)GetInit(str1);

                    List<PackageRoadBaseData> List = new List<PackageRoadBaseData>();

                    // Groups are separated by '/', and each has seven ';' fields: ID, local
                    // position, local rotation, obstacle type, end position, throw object and NPC
                    // type. Vector fields here are written "(x|y|z)", the reverse of
                    // CreateRoadConfig, which puts ';' inside the parentheses and '|' between
                    // them.
                    string[] stateArr = str2.Split('/');
                    int n = stateArr.Length;

                    for (int j = 0; j < n; j++)
                    {
                        string[] stateDataList = stateArr[j].Split(';');
                        // A group without seven fields is logged and skipped, and the other groups
                        // of that state are still read.
                        if (stateDataList.Length != 7)
                        {
                            Debug.LogError("stateData is error");
                            continue;
                        }

                        PackageRoadBaseData DataTemp = new PackageRoadBaseData();
                        DataTemp.nDateID = GetInit(stateDataList[0]);

                        stateDataList[1] = stateDataList[1].Replace("(", string.Empty);
                        stateDataList[1] = stateDataList[1].Replace(")", string.Empty);
                        string[] str3 = stateDataList[1].Split('|');
                        DataTemp.vLocalPos = new Vector3(GetFloat(str3[0]), GetFloat(str3[1]), GetFloat(str3[2]));

                        stateDataList[2] = stateDataList[2].Replace("(", string.Empty);
                        stateDataList[2] = stateDataList[2].Replace(")", string.Empty);
                        str3 = stateDataList[2].Split('|');
                        DataTemp.vLocalRoatation = new Vector3(GetFloat(str3[0]), GetFloat(str3[1]), GetFloat(str3[2]));

                        // The three enum fields use int.Parse, which throws FormatException on bad
                        // text instead of logging and defaulting as GetInit does.
                        DataTemp.eObstacleState = (ObstacleTypeItem)int.Parse(stateDataList[3]);

                        stateDataList[4] = stateDataList[4].Replace("(", string.Empty);
                        stateDataList[4] = stateDataList[4].Replace(")", string.Empty);
                        str3 = stateDataList[4].Split('|');
                        DataTemp.mEndPosition = new Vector3(GetFloat(str3[0]), GetFloat(str3[1]), GetFloat(str3[2]));

                        DataTemp.mThrowObj = (eThrowObj)int.Parse(stateDataList[5]);

                        DataTemp.mNpcType = (eNpcType)int.Parse(stateDataList[6]);

                        List.Add(DataTemp);
                    }

                    // Add throws if the same state appears twice on one line.
                    data.mDicReadlyRoadDates.Add(keyState, List);

                    // The road is registered on its first state pair, and later pairs fill the
                    // same object, so they still appear under that road. A later line with an
                    // already registered road ID is parsed but not stored.
                    if (!mPackageRoadConfigData.ContainsKey(data.nRoadID))
                        mPackageRoadConfigData.Add(data.nRoadID, data);
                }
            }
        }
        
    }
    #endregion

    #region Levelup Data
    public void LoadLevelUpPropConfig()
    {
        // Guarded by the table being non-empty.
        if(mLevelUpPropConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("LevelUpPropConfigData", UpdateLevelUpPropConfigData);
    }
    /// <summary>
    /// Parses one LevelUpPropConfigData row and adds it with Add, which throws on a repeated
    /// prop_Id.
    /// </summary>
    void UpdateLevelUpPropConfigData(CSVNode node)
    {
        LevelUpPropConfigData data = new LevelUpPropConfigData();

        data.nPropID = GetInit(node.GetStringValue("prop_Id"));

        data.nCurrencyID = GetInit(node.GetStringValue("currency_Id"));

        data.nCurrencyNum = GetInit(node.GetStringValue("currency_num"));

        data.strPropName = node.GetStringValue("prop_name");

        data.strPropDesc = node.GetStringValue("prop_desc");

        data.strIcon = node.GetStringValue("icon");

        // output_Level_Pelrimex is a ';' list converted to ints by SerializeUtil.
        data.outputLevelPelrimex = SerializeUtil.GetListBySplit<int>(node.GetStringValue("output_Level_Pelrimex"), ';');

        data.strGuidTip = node.GetStringValue("GuideTip");

        mLevelUpPropConfigData.Add(data.nPropID, data);
    }
    #endregion

    #region Limit Character Prop
    public void LoadLimitCharacterConfig()
    {
        // Guarded by the table being non-empty.
        if (mLimitCharacterPropConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("LimitCharacterPropConfigData", OnLoadLimitCharacterConfigFinish);
    }

    /// <summary>
    /// Builds one LimitCharacterPropConfigData record per node and keys it by prop_Id.
    /// </summary>
    private void OnLoadLimitCharacterConfigFinish(CSVNode node)
    {
        LimitCharacterPropConfigData data = new LimitCharacterPropConfigData();

        data.nPropID = GetInit(node.GetStringValue("prop_Id"));

        data.limit_Time = GetInit(node.GetStringValue("limit_Time"));

        data.nCharacterId = GetInit(node.GetStringValue("character_Id"));

        data.strIcon = node.GetStringValue("icon");

        data.strPropDesc = node.GetStringValue("prop_desc");

        data.strPropName = node.GetStringValue("prop_name");


        // Prop PelriMex in this table carry the character ID plus one trailing digit. Integer division
        // drops that digit, so prop 10012 gives 1001 and must match character 1001. A mismatch is
        // only logged, and the row is still stored.
        if ((data.nPropID / 10) != data.nCharacterId)
        {
            Debug.LogError("限时角色表的道具id的前四位必须与角色id保持一致，用于服务器控制抽奖.");
        }

        // Add throws if a prop_Id repeats.
        mLimitCharacterPropConfigData.Add(data.nPropID, data);
    }

    #endregion

    #region Game Leve Rank
    public void LoadGameLeveRankConfig()
    {
        // Guarded by the table being non-empty.
        if(mLeveRankConfigData.Count > 0)
        {
            return;
        }

        mLeveRankConfigData.Clear();

        ReaderCSVMgr.ReadCSV("CheckpointFubenRanking", UpdateGameLeveRank);
    }

    /// <summary>
    /// Groups CheckpointFubenRanking rows by FubenID. The first row for a fuben creates its entry,
    /// and every row appends one ranking entry, so each list keeps file order with no sorting.
    /// </summary>
    void UpdateGameLeveRank(CSVNode node)
    {
        string Text = string.Empty;

        Text = node.GetStringValue("FubenID");
        //FubenId
        int nFuben = GetInit(Text);

        GameLeveRankConfigData gameLeveDate = null;

        // TryGetValue reuses an existing group. Otherwise a new group with an empty list is
        // created and registered before the entry is added.
        if (!mLeveRankConfigData.TryGetValue(nFuben, out gameLeveDate))
        {
            gameLeveDate = new GameLeveRankConfigData();
            gameLeveDate.leveID = nFuben;
            gameLeveDate.mRankListDatas = new List<FakeLeveRankBaseData>();

            mLeveRankConfigData.Add(nFuben, gameLeveDate);
        }

        FakeLeveRankBaseData baseData = new FakeLeveRankBaseData();
        
        Text = node.GetStringValue("RankNickname");
        baseData.strRankNickName = Text;

        Text = node.GetStringValue("RankHead");
        baseData.strRankHeadName = Text;

        Text = node.GetStringValue("RankScore");
        baseData.nRankScore = GetInit(Text);

        gameLeveDate.mRankListDatas.Add(baseData);
    }
    #endregion

    #region Chaaracter Name Tag
    public void LoadCharacterNameTag()
    {
        // Guarded by the table being non-empty.
        if (mCharacterNameTagConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("NameTagConfig", OnLoadNameTagFinish);
    }

    /// <summary>
    /// Builds one name tag record per node; Add throws if a prop_Id repeats.
    /// </summary>
    private void OnLoadNameTagFinish(CSVNode node)
    {
        CharacterNameTagConfigData data = new CharacterNameTagConfigData();

        data.nPropID = GetInit(node.GetStringValue("prop_Id"));

        data.nCharacterId = GetInit(node.GetStringValue("character_Id"));

        data.strIcon = node.GetStringValue("icon");

        data.strPropDesc = node.GetStringValue("prop_desc");

        data.strPropName = node.GetStringValue("prop_name");

        data.strGuideTip = node.GetStringValue("GuideTip");

        mCharacterNameTagConfigData.Add(data.nPropID, data);
    }

    #endregion

    #region character theme
    public void LoadCharacterThemeConfig()
    {
        // Guarded by the table being non-empty.
        if (mCharacterThemeConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("CharacterThemeConfig", OnLoadCharacterThemeFinish);
    }

    /// <summary>
    /// Builds one character theme record per node, including its currency price; Add throws if a
    /// prop_Id repeats.
    /// </summary>
    private void OnLoadCharacterThemeFinish(CSVNode node)
    {
        CharacterThemePropConfigData data = new CharacterThemePropConfigData();

        data.nPropID = GetInit(node.GetStringValue("prop_Id"));

        data.characterId = GetInit(node.GetStringValue("character_Id"));

        data.strIcon = node.GetStringValue("icon");

        data.strPropDesc = node.GetStringValue("prop_desc");

        data.strPropName = node.GetStringValue("prop_name");

        data.nCurrencyID = GetInit(node.GetStringValue("currency_Id"));

        data.nCurrencyNum = GetInit(node.GetStringValue("currency_num"));

        mCharacterThemeConfigData.Add(data.nPropID, data);
    }
    #endregion

    #region ResurrectDrop Data
    public void LoadResurrectDropConfigData()
    {
        // Guarded by the table being non-empty.
        if (mResurrectDropConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("ResurrectDrop", UpdateResurrectDropConfigData);
    }

    /// <summary>
    /// Parses one ResurrectDrop row into a prop name and a drop rate band.
    /// </summary>
    void UpdateResurrectDropConfigData(CSVNode node)
    {

        ResurrectDropConfigData data = new ResurrectDropConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("ID");
        data.id = GetInit(Text);

        Text = node.GetStringValue("propID");
        // propID is kept as text, not converted to an int.
        data.nPropID = Text;

        Text = node.GetStringValue("resourcePropName");
        data.strResourcePropName = Text;

        Text = node.GetStringValue("DropRata");
        // DropRata is a "min-max" pair split by SerializeUtil, so "5-20" gives 5 and 20. A row
        // that does not yield exactly two numbers is logged and not stored at all.
        int[] DropRataList = SerializeUtil.GetListBySplit<int>(Text, '-');

        if (DropRataList.Length != 2)
        {
            Debug.LogError("UpdateResurrectDropConfigData nFrequency = " + data.id);
        }
        else
        {
            data.nMinRate = DropRataList[0];
            data.nMaxRate = DropRataList[1];

            if (!mResurrectDropConfigData.ContainsKey(data.id))
            {
                mResurrectDropConfigData.Add(data.id, data);
            }
        }
    }
    #endregion

    #region PVP Random Names
    public void LoadPvpRandomNames()
    {
        // Guarded by the table being non-empty.
        if (mPVPRandomNames.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("PVPRandomName", UpdatePvpRandomNames);
    }

    /// <summary>
    /// Stores one name per Id through Add, which throws if an Id repeats.
    /// </summary>
    void UpdatePvpRandomNames(CSVNode node)
    {
        string Text = string.Empty;
        
        int nID = 0;
        string Name = string.Empty;

        Text = node.GetStringValue("Id");
        nID = GetInit(Text);
        
        Text = node.GetStringValue("Name");
        Name = Text;
        
        mPVPRandomNames.Add(nID, Name);
    }
    #endregion

    #region skill effect Config
    public void LoadDicSkillEffectConfigData()
    {
        // Guarded by the table being non-empty.
        if (mDicEffectConfig.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("skillEffect", UpdateSkillEffectConfig);
    }

    /// <summary>
    /// Stores one description per skill type; the first row for a type wins.
    /// </summary>
    void UpdateSkillEffectConfig(CSVNode node)
    {
        SkillEffectConfigData data = new SkillEffectConfigData();
        string Text = string.Empty;

        Text = node.GetStringValue("skillType");
        data.nSkillEffectType = GetInit(Text);

        Text = node.GetStringValue("skillDes");
        data.strSkillEffect = Text;

        if (!mDicEffectConfig.ContainsKey(data.nSkillEffectType))
            mDicEffectConfig.Add(data.nSkillEffectType, data);
    }


    public void LoadDicIngameSkillEffectValueConfigData()
    {
        // Guarded by the table being non-empty.
        if (mDicIngameEffectValueConfig.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("ingameSkillEffectValue",UpdateIngameSkillEffectValueConfig);
    }

    /// <summary>
    /// Parses one ingameSkillEffectValue row keyed by ID, including its cooldown, use limit, cost
    /// list and allowed game modes.
    /// </summary>
    void UpdateIngameSkillEffectValueConfig(CSVNode node)
    {
        IngameSkillEffectValue data = new IngameSkillEffectValue();
        string Text = string.Empty;

        Text = node.GetStringValue("ID");
        data.ID = GetInit(Text);

        Text = node.GetStringValue("skillType");
        data.skillType = GetInit(Text);

        Text = node.GetStringValue("des");
        data.strDesType = Text;

        Text = node.GetStringValue("skillCD");
        data.nSkillCD = GetInit(Text);

        Text = node.GetStringValue("useSkillMax");
        data.nUseSkillCount = GetInit(Text);

        Text = node.GetStringValue("costType");
        data.nCostType = GetInit(Text);

        // costnum
        data.nCostNums = SerializeUtil.GetListBySplit<int>(node.GetStringValue("costNum"), ';');

        Text = node.GetStringValue("icon");
        data.strIcon = Text;

        Text = node.GetStringValue("skillvalue");
        data.nSkillValue = GetInit(Text);

        Text = node.GetStringValue("triggerTipHp");
        data.nTriggerTipHp = GetInit(Text);

        // Game-mode PelriMex where this skill may be used, ';' separated.
        data.nGamePlayModelArr = SerializeUtil.GetListBySplit<int>(node.GetStringValue("UseSkillGameModel"), ';');

        // Keyed by ID; a repeated ID is dropped.
        if (!mDicIngameEffectValueConfig.ContainsKey(data.ID))
            mDicIngameEffectValueConfig.Add(data.ID, data);
    }
    #endregion

    #region boss result Data
    public void LoadDicBossResultConfigData()
    {
        // Guarded by the table being non-empty.
        if (mBossResultConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("BossResultConfig", UpdateBossResultConfigData);
    }

    /// <summary>
    /// Parses one BossResultConfig row describing a grade, its score band and its rewards.
    /// </summary>
    void UpdateBossResultConfigData(CSVNode node)
    {

        BossResultConfig data = new BossResultConfig();

        string Text = string.Empty;

        Text = node.GetStringValue("Grade");
        data.grade = GetInit(Text);

        // scoreRange is "min-max", such as "0-999". A blank cell, or one without exactly two
        // parts, sets both ends to 0. GetBossResultConfigDataByScore treats a maximum of 0 as
        // having no upper bound.
        Text = node.GetStringValue("scoreRange");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split('-');
            int nLength = pathArr.Length;
            if (nLength == 2)
            {
                data.minScoreRange = GetInit(pathArr[0]);
                data.maxSoreRange = GetInit(pathArr[1]);
            }
            else
            {
                data.minScoreRange = 0;
                data.maxSoreRange = 0;
            }
        }
        else
        {
            data.minScoreRange = 0;
            data.maxSoreRange = 0;
        }

        Text = node.GetStringValue("LotteryNum");
        data.lotteryNum = GetInit(Text);

        Text = node.GetStringValue("BossWinNum");
        data.awardNum = GetInit(Text);

        Text = node.GetStringValue("LotteryPirzeNum");
        data.lotteryNumArr = SerializeUtil.GetListBySplit<int>(Text, ';');

        Text = node.GetStringValue("CoinNum");
        data.coinNum = GetInit(Text);

        Text = node.GetStringValue("BoxShowQuality");
        data.boxQualityArr = SerializeUtil.GetListBySplit<int>(Text, ';');

        // commonPirzeRange follows the same "min-max" rule, with 0 for both ends when blank or
        // malformed.
        Text = node.GetStringValue("commonPirzeRange");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split('-');
            int nLength = pathArr.Length;
            if (nLength == 2)
            {
                data.commonMinRange = GetInit(pathArr[0]);
                data.commonMaxRange = GetInit(pathArr[1]);
            }
            else
            {
                data.commonMinRange = 0;
                data.commonMaxRange = 0;
            }
        }
        else
        {
            data.commonMinRange = 0;
            data.commonMaxRange = 0;
        }

        // BoxShowQuality is expected to hold four values. Any other count is only logged, and the
        // row is still stored.
        if (data.boxQualityArr == null || data.boxQualityArr.Length != 4)
        {
            Debug.LogError("boxQuality is error");
        }

        // Keyed by grade; the first row for a grade wins.
        if (!mBossResultConfigData.ContainsKey(data.grade))
            mBossResultConfigData.Add(data.grade, data);
    }

    /// <summary>
    /// Returns the first loaded grade, in the dictionary's enumeration order, whose band contains
    /// the score. It returns null if no band does or the table was never loaded. With bands 0-999
    /// and 1000-0, a score of 1500 returns the second band and a score of -5 returns null.
    /// </summary>
    public BossResultConfig GetBossResultConfigDataByScore(int score)
    {
        BossResultConfig data = null;
        foreach(BossResultConfig _temp in mBossResultConfigData.Values)
        {
            if(score >= _temp.minScoreRange)
            {
                // A band matches when the score is at or below its maximum, or when its maximum is
                // 0, which marks the top, open-ended grade.
                if(score <= _temp.maxSoreRange || _temp.maxSoreRange == 0)
                {
                    data = _temp;
                    break;
                }
            }
        }

        return data;
    }

    #endregion

    #region boss Lottery
    public void LoadDicBossLotteryConfigData()
    {
        // Guarded by the table being non-empty.
        if (mBossLotteryConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("BossResultPrize", UpdateBossLotteryConfigData);
    }

    /// <summary>
    /// Parses one BossResultPrize row. getItemRate is a "min-max" pair such as "0-50", with 0 and 0
    /// when blank or malformed.
    /// </summary>
    void UpdateBossLotteryConfigData(CSVNode node)
    {

        BossLotteryConfig data = new BossLotteryConfig();

        string Text = string.Empty;

        Text = node.GetStringValue("ID");
        data.id = GetInit(Text);

        Text = node.GetStringValue("ItemID");
        data.itemID = GetInit(Text);

        Text = node.GetStringValue("LotteryType");
        data.itemType = GetInit(Text);

        Text = node.GetStringValue("getItemRate");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split('-');
            int nLength = pathArr.Length;
            if (nLength == 2)
            {
                data.getItemMinRate = GetInit(pathArr[0]);
                data.getItemMaxRate = GetInit(pathArr[1]);
            }
            else
            {
                data.getItemMinRate = 0;
                data.getItemMaxRate = 0;
            }
        }
        else
        {
            data.getItemMinRate = 0;
            data.getItemMaxRate = 0;
        }

        Text = node.GetStringValue("getItemNum");
        data.getItemNum = GetInit(Text);

        if (!mBossLotteryConfigData.ContainsKey(data.id))
            mBossLotteryConfigData.Add(data.id, data);
    }
    #endregion

    #region BossTimeScoreAdd
    public void LoadDicBossTimeScoreAddConfigData()
    {
        // Guarded by the table being non-empty.
        if (mBossTimeScoreAddConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("PlayBossTimeScoreAdd", UpdateBossTimeScoreAddConfigData);
    }

    /// <summary>
    /// Parses one PlayBossTimeScoreAdd row. timeRange "30-60" gives minRange 30 and maxRange 60,
    /// and a blank or malformed range gives 0 and 0.
    /// </summary>
    void UpdateBossTimeScoreAddConfigData(CSVNode node)
    {

        BossTimeScoreAdd data = new BossTimeScoreAdd();

        string Text = string.Empty;

        Text = node.GetStringValue("id");
        data.id = GetInit(Text);

        Text = node.GetStringValue("timeRange");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split('-');
            int nLength = pathArr.Length;
            if (nLength == 2)
            {
                data.minRange = GetInit(pathArr[0]);
                data.maxRange = GetInit(pathArr[1]);
            }
            else
            {
                data.minRange = 0;
                data.maxRange = 0;
            }
        }
        else
        {
            data.minRange = 0;
            data.maxRange = 0;
        }

        Text = node.GetStringValue("scoreAdd");
        data.scoreAdd = GetInit(Text);

        if (!mBossTimeScoreAddConfigData.ContainsKey(data.id))
            mBossTimeScoreAddConfigData.Add(data.id, data);
    }
    #endregion

    #region BossBox
    public void LoadDicBossBoxConfigData()
    {
        // Guarded by the table being non-empty.
        if (mBossBoxConfigData.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("BossResultBox", UpdateBossBoxAddConfigData);
    }

    /// <summary>
    /// Parses one BossResultBox row keyed by box quality. AwardRange is "min-max", with 0 and 0 for
    /// blank or malformed cells.
    /// </summary>
    void UpdateBossBoxAddConfigData(CSVNode node)
    {

        BossBoxConfigData data = new BossBoxConfigData();

        string Text = string.Empty;

        Text = node.GetStringValue("Boxquality");
        data.quality = GetInit(Text);

        Text = node.GetStringValue("AwardRange");
        if (!string.IsNullOrEmpty(Text))
        {
            string[] pathArr = Text.Split('-');
            int nLength = pathArr.Length;
            if (nLength == 2)
            {
                data.lotteryMinNum = GetInit(pathArr[0]);
                data.lotteryMaxNum = GetInit(pathArr[1]);
            }
            else
            {
                data.lotteryMinNum = 0;
                data.lotteryMaxNum = 0;
            }
        }
        else
        {
            data.lotteryMinNum = 0;
            data.lotteryMaxNum = 0;
        }

        Text = node.GetStringValue("BoxSpriteName");
        data.strBoxSpriteName = Text;

        if (!mBossBoxConfigData.ContainsKey(data.quality))
            mBossBoxConfigData.Add(data.quality, data);
    }
    #endregion

    #region Level Open Action
    public void LoadDicLevelOpenActionConfigData()
    {
        // Guarded by the table being non-empty.
        if (mLevelOpenFuctionDateConfig.Count > 0)
        {
            return;
        }
        ReaderCSVMgr.ReadCSV("LevelOpenAction", UpdateLevelOpenActionConfigData);
    }

    /// <summary>
    /// Parses one LevelOpenAction row. All four columns are integers read through GetInit, and the
    /// first row for each ActionID wins.
    /// </summary>
    void UpdateLevelOpenActionConfigData(CSVNode node)
    {

        LevelOpenFuction data = new LevelOpenFuction();

        string Text = string.Empty;

        Text = node.GetStringValue("ActionID");
        data.actionID = GetInit(Text);

        Text = node.GetStringValue("OpenFuctionState");
        data.openFuctionState = GetInit(Text);

        Text = node.GetStringValue("OpenFuctionValue");
        data.openFuctionValue = GetInit(Text);

        Text = node.GetStringValue("SkipState");
        data.skipState = GetInit(Text);
        
        if (!mLevelOpenFuctionDateConfig.ContainsKey(data.actionID))
            mLevelOpenFuctionDateConfig.Add(data.actionID, data);
    }
    #endregion
}
