/*
 * Central UI manager, reached through the static Instance set in Awake. It loads dialog prefabs
 * from Resources by eLoadDialog value and parents them under mUIRoot. It keeps a duplicate-free
 * list of UIBaseDialog objects that CloseAllDialog closes together, and DestroyAllUI removes most
 * of the root's children before unloading unused assets at frame end. Each frame, Update sends
 * Escape to a pause or quit prompt and lets the first tap or click dismiss start tips and newbie
 * guides. The other methods set item and prop icon sprites and read names and guide tips from
 * LoadConfigMgr tables by PrizeGoodsType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIDialogMgr : MonoBehaviour {


	public Camera mUICamer = null;
	
	/// <summary>
	/// Assigned in Awake, so it stays null until this component has woken and then refers to
	/// whichever instance woke last.
	/// </summary>
	public static UIDialogMgr Instance = null;
		
	//初始化游戏对话框
	[SerializeField] private NewStartingTemple mStartTemple;

	/// <summary>
	/// Dialogs registered through AddDialog; CloseAllDialog closes them and empties the list.
	/// </summary>
	private List<UIBaseDialog> mUIDialogList = new List<UIBaseDialog>();

    /// <summary>
    /// True while the quit prompt is open, so further Escape presses do not open a second prompt
    /// until the first is answered.
    /// </summary>
    private bool mIsWaitGame = false;

    public bool bFirstLogin = true;

    //当前唯一的UI 
    public UIBaseDialog mCurrentDialog;

    //UI的父物体
    public Transform mUIRoot;

    void Awake()
    {
        Instance = this;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Escape goes to OpenWaitQuitGameUI, which pauses during play or asks to quit outside it.
        if (Input.GetKeyDown(KeyCode.Escape) && !mIsWaitGame)
        {
            OpenWaitQuitGameUI();
        }
        // The touch branches form a single else-if chain, so a new touch dismisses at most one
        // prompt. The order is: level start tip, TiTong guide, FatWoman guide, tear guide, then
        // any other active guide. Each branch resets the game's input controller after dismissing.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && GameController.SharedInstance.IsWaitLevelStart)
        {
            IngameUIMgr.Instance.CloseLevelStartTipUI();
            GameController.SharedInstance.InputController.Reset();
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && IngameMainUI.Instance != null && IngameMainUI.Instance.IsShowTiTongNewbieGuide)
        {
            IngameMainUI.Instance.FinishTiTongNewbieGuide();
            GameController.SharedInstance.InputController.Reset();
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && IngameMainUI.Instance != null && IngameMainUI.Instance.IsShowFatWomanNewbieGuide)
        {
            IngameMainUI.Instance.FinishFatWomanNewbieGuide();
            GameController.SharedInstance.InputController.Reset();
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && PELRIMEXNewbieGuideMgr.Instance != null && PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI != null 
            && PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI.bShowingTearGuide)
        {
            PELRIMEXNewbieGuideMgr.Instance.ClosePELRIMEXNewbieGuideUI();
            GameController.SharedInstance.InputController.Reset();
        }
        else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && PELRIMEXNewbieGuideMgr.Instance != null && PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI != null
        && PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI.gameObject.activeSelf)
        {
            PELRIMEXNewbieGuideMgr.Instance.CloseBullGuide();
            GameController.SharedInstance.InputController.Reset();
        }

        // The mouse chain mirrors the touch chain in the same order. It also covers the boss start
        // tip and a guide showing bShowingBoss, which the touch chain does not.
        if (Input.GetMouseButtonDown(0) && GameController.SharedInstance.IsWaitLevelStart)
        {
            IngameUIMgr.Instance.CloseLevelStartTipUI();
            GameController.SharedInstance.InputController.Reset();
            return;
        }
        else if (Input.GetMouseButtonDown(0) && GameController.SharedInstance.IsWaitBossStart)
        {
            BossGamingUIMgr.Instance.CloseBossStartTips();
            GameController.SharedInstance.InputController.Reset();
            return;
        }
        else if (Input.GetMouseButtonDown(0) && IngameMainUI.Instance != null && IngameMainUI.Instance.IsShowTiTongNewbieGuide)
        {
            IngameMainUI.Instance.FinishTiTongNewbieGuide();
            GameController.SharedInstance.InputController.Reset();
            return;
        }
        else if (Input.GetMouseButtonDown(0) && IngameMainUI.Instance != null && IngameMainUI.Instance.IsShowFatWomanNewbieGuide)
        {
            IngameMainUI.Instance.FinishFatWomanNewbieGuide();
            GameController.SharedInstance.InputController.Reset();
            return;
        }
        else if (Input.GetMouseButtonDown(0) && PELRIMEXNewbieGuideMgr.Instance != null && PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI != null 
            && (PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI.bShowingTearGuide || PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI.bShowingBoss))
        {
            PELRIMEXNewbieGuideMgr.Instance.ClosePELRIMEXNewbieGuideUI();
            GameController.SharedInstance.InputController.Reset();
            return;
        }
        else if (Input.GetMouseButtonDown(0) && PELRIMEXNewbieGuideMgr.Instance != null && PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI != null
            && PELRIMEXNewbieGuideMgr.Instance.mPELRIMEXNewbieGuideUI.gameObject.activeSelf)
        {
            PELRIMEXNewbieGuideMgr.Instance.CloseBullGuide();
            GameController.SharedInstance.InputController.Reset();
            return;
        }
	}
	
	//路径
	public GameObject LoadDialog(eLoadDialog eDialog)
	{
		// An eLoadDialog value not listed in GetPathDialog yields an empty path.
		string path = GetPathDialog(eDialog);

		UnityEngine.Object obj = Resources.Load(path);
		// A prefab that fails to load is logged with its enum value and null is returned, so
		// callers must check the result.
		if (obj == null)
		{
			Debug.LogError("obj path is null,eDialog = " + eDialog);
			return null;
		}
		
		GameObject newUI = Instantiate(obj) as GameObject;
		// Without a UI root the method logs and returns null instead of the new object.
		if (mUIRoot == null)
		{
			Debug.LogError("UI Root is Null,不能加载路径");
			return null;
		}
        Transform idsa = newUI.transform;
        // Parenting first and then resetting local position, rotation and scale puts the dialog at
        // the root's origin at unit scale, whatever transform the prefab carried.
        idsa.parent = mUIRoot;
        idsa.localPosition = Vector3.zero;
        idsa.localRotation = Quaternion.identity;
        idsa.localScale = Vector3.one;
		// NGUITools.SetLayer gives the new object and all its children the root's layer.
		NGUITools.SetLayer(newUI, mUIRoot.gameObject.layer);
		obj = null;
        return newUI;
	}

	/// <summary>
	/// Maps each dialog to its prefab path under a Resources folder. Paths must match the asset
	/// names exactly, including their existing spellings such as "CommonDilalogMgr" and
	/// "PELRIMEXCullPanleMgr". Unlisted values return an empty string.
	/// </summary>
	private string GetPathDialog(eLoadDialog eDialog)
	{
        // Several values load prefabs whose names differ from the enum name. For example,
        // WndReurrectGameMgr loads UI/ResurrectGameMgr and WndDayAwardMgr loads
        // UI/PELRIMEXDayAwardMgr, so a path cannot be built from the enum name.
        switch (eDialog)
        {
            //主UI
            case eLoadDialog.eLoadDialog_WndMainMgr:
                return "UI/WndMainUIMgr";
            case eLoadDialog.eLoadDialog_WndCharacterSelectMgr:
                return "UI/WndCharacterSelectUIMgr";
            case eLoadDialog.eLoadDialog_WndReurrectGameMgr:
                return "UI/ResurrectGameMgr";
            case eLoadDialog.eLoadDialog_WndCharactHudMgr:
                return "UI/CharactHudMgr";
            case eLoadDialog.eLoadDialog_WndStoreUIMgr:
                return "UI/WndStoreUIMgr";
            case eLoadDialog.eLoadDialog_WndIngameMgr:
                return "UI/IngameUIMgr";
            case eLoadDialog.eLoadDialog_WndResurrectUIMgr:
                return "UI/WndResurrectUIMgr";
            //背包
            case eLoadDialog.eLoadDialog_WndPlayerBagUIMgr:
                return "UI/PlayerBagMgr";
			//画廊				
			case eLoadDialog.eLoadDialog_WndAchieveUIMgr:
				return "UI/AchieveUIMgr";
            case eLoadDialog.eLoadDialog_WndPropUIMgr:
                return "UI/WndPropUIMgr";
            case eLoadDialog.eLoadDialog_WndDayAwardMgr:
                return "UI/PELRIMEXDayAwardMgr";
            case eLoadDialog.eLoadDialog_WndDayTaskMgr:
                return "UI/DayTaskMgr";
			case eLoadDialog.eLoadDialog_WndShop:
				return "UI/ShopMgr";
            case eLoadDialog.eLoadDialog_WndNickNameUIMgr:
                return "UI/WndNickNameUIMgr";
            //WorldMapUI
		   case eLoadDialog.eLoadDialog_WorldMapUIMgr:
			        return "UI/WorldMapUIMgr";
            //属性加成
		   case eLoadDialog.eLoadDialog_GainAttributeTipMgr:
			        return "UI/GainAttributeTipMgr";
            case eLoadDialog.eLoadDialog_WndLevelMapMgr:
                return "UI/PELRIMEXLevelMapMgr";
            case eLoadDialog.eLoadDialog_WndGoodyBagMgr:
                return "UI/PELRIMEXGoodyBagMgr";
            case eLoadDialog.eLoadDialog_LevelResultUIMgr:
                return "UI/LevelResultUIMgr";
            case eLoadDialog.eLoadDialog_WndRewardDialog:
                return "UI/PELRIMEXRewardDialogMgr";
            case eLoadDialog.eLoadDialog_WndPELRIMEXShopDialog:
                return "UI/PELRIMEXShopMgr";
            case eLoadDialog.eLoadDialog_LotteryPanelUI:
                return "UI/Lottery/LotteryPanelUI";
            case eLoadDialog.eLoadDialog_LotteryRewardPanelUI:
                return "UI/Lottery/LotteryRewardPanelUI";
            case eLoadDialog.eLoadDialog_WndCommonDialog:
                return "UI/CommonDilalogMgr";
            case eLoadDialog.eLoadDialog_BackGroundPanelUI:
                return "UI/BackGroundUIMgr";
            case eLoadDialog.eLoadDialog_PkPanelUI:
                return "UI/PKPanel";
            case eLoadDialog.eLoadDialog_WndSettlementUIMgr:
                return "UI/WndSettlementUIMgr";
            case eLoadDialog.eLoadDialog_ShareUI:
                return "UI/PELRIMEXShareUI";
            case eLoadDialog.eLoadDialog_LuckDrawUI:
                return "UI/PELRIMEXLottery";
            case eLoadDialog.eLoadDialog_CatchedMysteryBoxWindow: 
                return "UI/CatchedMysteryBoxWindow";
            case eLoadDialog.eLoadDialog_PELRIMEXSettingMgr:
                return "UI/PELRIMEXSettingMgr";
            case eLoadDialog.eLoadDialog_PELRIMEXPrewarPropsMgr:
                return "UI/PELRIMEXPrewarPropsMgr";
            case eLoadDialog.eLoadDialog_PELRIMEXFingerTipMgr:
                return "UI/PELRIMEXFingerTipMgr";
            case eLoadDialog.eLoadDialog_AnnouncementImageWindow:
                return "UI/AnnouncementImageWindow";
            case eLoadDialog.eLoadDialog_AnnouncementTextWindow:
                return "UI/AnnouncementTextWindow";
            case eLoadDialog.eLoadDialog_PELRIMEXUpgradePanelMgr:
                return "UI/PELRIMEXUpgradePanelMgr";
            case eLoadDialog.eLoadDialog_PELRIMEXGameOverAchievementUIMgr:
                return "UI/PELRIMEXGameOverAchievementUIMgr";
            case eLoadDialog.eLoadDialog_PELRIMEXCullPanelMgr:
                return "UI/PELRIMEXCullPanleMgr";
            case eLoadDialog.eLoadDialog_PELRIMEXSignInMgr:
                return "UI/PELRIMEXSignInMgr";
            case eLoadDialog.eLoadDialog_CharacterLevelUpPropItemInfoPanel:
                return "UI/CharacterLevelUpPropItemInfoPanel";
            case eLoadDialog.eLoadDialog_LimitCharacterOutOfDataInfoPanel:
                return "UI/LimitCharacterOutOfDataInfoPanel";
            case eLoadDialog.eLoadDialog_SuperWelfarePanel:
                return "UI/SuperWelfarePanel";
            case eLoadDialog.eLoadDialog_CharacterGiftPanel:
                return "UI/CharacterPackageInfoPanel";
            case eLoadDialog.eLoadDialog_CustomService:
                return "UI/CustomServiceWindow";
            case eLoadDialog.eLoadDialog_CDKey:
                return "UI/CDkeyRedeemWindow";
            case eLoadDialog.eLoadDialog_PELRIMEXNewbieGuideMgr:
                return "UI/PELRIMEXNewbieGuideMgr";
            case eLoadDialog.eLoadDialog_PELRIMEXHandClick:
                return "UI/PELRIMEXHandClick";
            case eLoadDialog.eLoadDialog_EmailUI:
                return "UI/Email";
            case eLoadDialog.eLoadDialog_EndlessRank:
                return "UI/EndLessRank";
            case eLoadDialog.eLoadDialog_SkillBtnMgr:
                return "UI/SkillBtnMgr";
            case eLoadDialog.eLoadDialog_BossGamingUIMgr:
                return "UI/BossGamingUIMgr";
			case eLoadDialog.eLoadDialog_BossResultUIMgr:
				return "UI/BossResultUIMgr";
            case eLoadDialog.eLoadDialog_PELRIMEXChallengeChooseMgr:
                return "UI/PELRIMEXChallengeChooseMgr";
            case eLoadDialog.eLoadDialog_TearCardDailyPrizeMgr:
                return "UI/TearCardDailyPrizeMgr";
            case eLoadDialog.eLoadDialog_NewSuperWelfarePanel:
                return "UI/NewSuperWelfarePanel";
            case eLoadDialog.eLoadDialog_CharacterInfo:
                return "UI/PELRIMEXCharacterInfoMgr";
            case eLoadDialog.eLoadDialog_GuideCommonDilogMgr:
                return "UI/PELRIMEXGuideCommonDilalogMgr";
            case eLoadDialog.eLoadDialog_ImageCommonDialog:
                return "UI/ImageCommonDialog";

            default:
                return string.Empty;
        }
    }



	public void AddDialog(UIBaseDialog baseDialog)
	{
        // Find compares references through UnityEngine.Object's == operator, so each dialog is
        // stored at most once and a repeated AddDialog for the same object is ignored.
        UIBaseDialog tempBase = mUIDialogList.Find(data =>
           {
               if (data == baseDialog)
                   return true;
               else
                   return false;
           });
        if (tempBase == null)
        {
            mUIDialogList.Add(baseDialog);
        }

	}

    /// <summary>
    /// Closes each registered non-null dialog in list order, then empties the list whatever
    /// CloseDialog did.
    /// </summary>
    public void CloseAllDialog()
    {
        for (int i = 0; i < mUIDialogList.Count; i++)
        {
            // Null entries, including registered dialogs that have since been destroyed, are
            // skipped.
            if (mUIDialogList[i] != null)
            {
                mUIDialogList[i].CloseDialog();
            }
        }
        mUIDialogList.Clear();
    }

   public void RemoveDialog(UIBaseDialog baseDialog)
    {
        // Removing a dialog that was never added does nothing.
        UIBaseDialog tempBase = mUIDialogList.Find(data =>
        {
            if (data == baseDialog)
                return true;
            else
                return false;
        });
        if (tempBase != null)
        {
            mUIDialogList.Remove(baseDialog);
        }
    }

    /// <summary>
    /// Destroys each child of mUIRoot except this manager's own object, a PKPanel object during a
    /// PVP match, and any PELRIMEXCullPanleMgr object. Matching by prefix and substring also covers
    /// the "(Clone)" suffix Unity adds to instantiated copies.
    /// </summary>
    public void DestroyAllUI()
    {
        if (mUIRoot != null)
        {
            // childCount is read once. This works because Destroy only takes effect after the
            // current frame's update, so the child indexes stay valid while the loop runs.
            int childCount = mUIRoot.childCount;

            for (int i = 0; i < childCount; i++)
            {
                GameObject tempObj = mUIRoot.GetChild(i).gameObject;
                if (tempObj != null && tempObj != this.gameObject)
                {
                    if ((GamePlayer.SharedInstance.mIsPVP && tempObj.name.StartsWith("PKPanel")) || tempObj.name.Contains("PELRIMEXCullPanleMgr"))
                    {
                        continue;
                    }
                    else
                    {
                        Destroy(tempObj);
                        tempObj = null;
                    }
                }
            }
        }
        // Unloading waits for the end of the frame, so the objects destroyed above are gone before
        // Resources.UnloadUnusedAssets looks for unreferenced assets; a forced garbage collection
        // follows.
        StartCoroutine(DelayUnloadAssets());
    }

    private IEnumerator DelayUnloadAssets()
    {
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void OpenWaitQuitGameUI()
    {
        // During a started game with a living player, Escape pauses only once mIsMoveStartPiece is
        // set and otherwise does nothing. Outside play it opens the quit prompt unless
        // SkyNet.checkSDKShowExitUI returns true.
        if (GameController.SharedInstance != null && GameController.SharedInstance.IsGameStarted && !GamePlayer.SharedInstance.IsDead)
        {
            if (GamePlayer.SharedInstance != null && GamePlayer.SharedInstance.mIsMoveStartPiece)
            {
                IngameUIMgr.Instance.PauseGame();
            }
        }
        else if (!SkyNet.checkSDKShowExitUI())
        {            
            mIsWaitGame = true;
            CommonDialogMgr.Instance.OpenCommonDialogUI(StringZh.Txt("MyWaitQuitGameUI_1"));
            // DeleteWaitQuitGameFunction clears mIsWaitGame for either answer, so Escape works
            // again after a cancel.
            CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += DeleteWaitQuitGameFunction;
        }
    }

    private void DeleteWaitQuitGameFunction(bool isOk)
    {
        mIsWaitGame = false;
        if (isOk)
        {
            Application.Quit();
        }
    }

    public void SetItemSpriteAtlasForItemIconID(UISprite itemSprite,int itemIconID,bool isMakePixel = true, bool isPackage = false)
    {
        string icon_ID = itemIconID.ToString();
        // Drops the icon id's first character: 1023 becomes "023", or "Package023" when isPackage
        // is set.
        icon_ID = string.Empty + icon_ID.Substring(1, icon_ID.Length - 1);
        if (isPackage)
        {
            icon_ID = "Package" + icon_ID;
        }
        itemSprite.spriteName = icon_ID;

        // MakePixelPerfect resizes the sprite to its native size in the atlas.
        if (isMakePixel)
        {
            itemSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Looks up the item's nItemIcon and passes it to SetItemSpriteAtlasForItemIconID. An unknown
    /// item id logs an error and leaves the sprite as it was.
    /// </summary>
    public void SetItemSpriteAtlasForItemID(UISprite itemSprite, int itemID, bool isMakePixel = true, bool isPackage = false)
    {
        ItemData itemData = null;
        if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(itemID, out itemData))
        {
            Debug.LogError("not find item id = " + itemID);
            return; 
        }
        SetItemSpriteAtlasForItemIconID(itemSprite, itemData.nItemIcon, isMakePixel, isPackage);
    }

    /// <summary>
    /// Uses the sprite name exactly as given, without the first-character stripping applied to item
    /// icons.
    /// </summary>
    public void SetPropSpriteAtlasForPropIconName(UISprite propSprite, string propIconPath, bool isMakePixel = true)
    {
        propSprite.spriteName = propIconPath;

        if (isMakePixel)
        {
            propSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Shared lookup for every prop table whose entries derive from PropItemConfigData. The sprite
    /// name is the entry's strIcon, prefixed with "Package" when isPackage is set, and a missing id
    /// logs and leaves the sprite unchanged.
    /// </summary>
    private void SetPropSpriteAtlasForPropID<T>(Dictionary<int, T> configs, UISprite propSprite, int propID, bool isMakePixel = true, bool isPackage = false) where T : PropItemConfigData
    {
        T configData = null;
        if (!configs.TryGetValue(propID, out configData))
        {
            Debug.LogError("not find prop id = " + propID);
            return;
        }

        string iconPath = configData.strIcon;
        if (isPackage)
        {
            iconPath = "Package" + iconPath;
        }
        SetPropSpriteAtlasForPropIconName(propSprite, iconPath, isMakePixel);
    }

    /// <summary>
    /// Dispatches on goodsType to the matching config table, and any other type leaves the sprite
    /// untouched. Unlike the helpers it calls, isMakePixel defaults to false here.
    /// </summary>
    public void SetGoodsItemSprite(PrizeGoodsType goodsType, UISprite sprite, int goodsID, bool isMakePixel = false, bool isPackage = false)
    {
        if (goodsType == PrizeGoodsType.PrizeGoods_Item)
        {
            SetItemSpriteAtlasForItemID(sprite, goodsID, isMakePixel, isPackage);
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_Prop)
        {
            SetPropSpriteAtlasForPropID<PrewarPropConfigData>(LoadConfigMgr.Instance.mDicPrewarPropConfigData, sprite, goodsID, isMakePixel, isPackage);
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_LevelUp_Prop)
        {
            SetPropSpriteAtlasForPropID<LevelUpPropConfigData>(LoadConfigMgr.Instance.mLevelUpPropConfigData, sprite, goodsID, isMakePixel, isPackage);
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_LimitCharacter_Prop)
        {
            SetPropSpriteAtlasForPropID<LimitCharacterPropConfigData>(LoadConfigMgr.Instance.mLimitCharacterPropConfigData, sprite, goodsID, isMakePixel, isPackage);
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_NameTag)
        {
            SetPropSpriteAtlasForPropID<CharacterNameTagConfigData>(LoadConfigMgr.Instance.mCharacterNameTagConfigData, sprite, goodsID, isMakePixel, isPackage);
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_Character_Theme)
        {
            SetPropSpriteAtlasForPropID<CharacterThemePropConfigData>(LoadConfigMgr.Instance.mCharacterThemeConfigData, sprite, goodsID, isMakePixel, isPackage);
        }
    }

    /// <summary>
    /// Returns an empty string for unknown types or missing PelriMex, never null from the lookup
    /// failing.
    /// </summary>
    public string GetGoodItemNameByTypeAndId(PrizeGoodsType goodsType, int goodsID)
    {
        // Items are looked up directly in mDicItemData and read strItemName, while each prop table
        // reads strPropName.
        if (goodsType == PrizeGoodsType.PrizeGoods_Item)
        {
            ItemData itemData = null;
            LoadConfigMgr.Instance.mDicItemData.TryGetValue(goodsID, out itemData);
            return itemData != null ? itemData.strItemName : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_LevelUp_Prop)
        {
            LevelUpPropConfigData propItemConfigData = GetItemDataByListAndID<LevelUpPropConfigData>(LoadConfigMgr.Instance.mLevelUpPropConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strPropName : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_LimitCharacter_Prop)
        {
            LimitCharacterPropConfigData propItemConfigData = GetItemDataByListAndID<LimitCharacterPropConfigData>(LoadConfigMgr.Instance.mLimitCharacterPropConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strPropName : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_NameTag)
        {
            CharacterNameTagConfigData propItemConfigData = GetItemDataByListAndID<CharacterNameTagConfigData>(LoadConfigMgr.Instance.mCharacterNameTagConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strPropName : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_Character_Theme)
        {
            CharacterThemePropConfigData propItemConfigData = GetItemDataByListAndID<CharacterThemePropConfigData>(LoadConfigMgr.Instance.mCharacterThemeConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strPropName : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_Prop)
        {
            PrewarPropConfigData propItemConfigData = GetItemDataByListAndID<PrewarPropConfigData>(LoadConfigMgr.Instance.mDicPrewarPropConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strPropName : string.Empty;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns guide tip text only for items, level-up props, prewar props and name tags.
    /// Limit-character and character-theme props give an empty string, as unknown types do. Items
    /// and name tags read strGuideTip, while the two prop tables read strGuidTip.
    /// </summary>
    public string GetGoodGuidDesByTypeAndId(PrizeGoodsType goodsType, int goodsID)
    {
        if (goodsType == PrizeGoodsType.PrizeGoods_Item)
        {
            ItemData itemData = null;
            LoadConfigMgr.Instance.mDicItemData.TryGetValue(goodsID, out itemData);
            return itemData != null ? itemData.strGuideTip : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_LevelUp_Prop)
        {
            LevelUpPropConfigData propItemConfigData = GetItemDataByListAndID<LevelUpPropConfigData>(LoadConfigMgr.Instance.mLevelUpPropConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strGuidTip : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_Prop)
        {
            PrewarPropConfigData propItemConfigData = GetItemDataByListAndID<PrewarPropConfigData>(LoadConfigMgr.Instance.mDicPrewarPropConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strGuidTip : string.Empty;
        }
        else if (goodsType == PrizeGoodsType.PrizeGoods_NameTag)
        {
            CharacterNameTagConfigData propItemConfigData = GetItemDataByListAndID<CharacterNameTagConfigData>(LoadConfigMgr.Instance.mCharacterNameTagConfigData, goodsID);
            return propItemConfigData != null ? propItemConfigData.strGuideTip : string.Empty;
        }
        else
        {
            return string.Empty;
        }
    }



    /// <summary>
    /// On a missing id, TryGetValue leaves data at its default, which is null because T is a class,
    /// so callers check for null and no exception is thrown.
    /// </summary>
    private T GetItemDataByListAndID<T>(Dictionary<int, T> list, int id) where T : PropItemConfigData
    {
        T data = null;
        list.TryGetValue(id, out data);
        return data;
    }
}
