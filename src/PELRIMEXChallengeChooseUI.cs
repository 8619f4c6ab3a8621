/*
 * Drives a dialog with boss and PK buttons. Each button looks up the level that unlocks its mode.
 * While that level's bIsFirstPass is true, the player gets a tip naming the level and a route to
 * the world map. Otherwise the current character is checked, and a locked one gets a purchase
 * dialog before the mode continues. Entering a mode closes this dialog and points the shop's
 * PreWindowCallBack at the newly opened screen.
 */
using UnityEngine;

public class PELRIMEXChallengeChooseUI : MonoBehaviour 
{
    public GameObject closeBtn;
    public GameObject bossBtn;
    public GameObject pkBtn;
    public GameObject bossCircle;
    public GameObject pkCircle;

    void Start () 
    {
        UIEventListener.Get(closeBtn).onClick += OnClickCloseBtn;
        UIEventListener.Get(bossBtn).onClick += OnClickBossBtn;
        UIEventListener.Get(pkBtn).onClick += OnClickPKBtn;
    }

    void OnClickCloseBtn(GameObject go)
    {
        ClosePELRIMEXChallengeChooseUI();
    }

    /// <summary>
    /// A null config entry only logs and returns, leaving the dialog open.
    /// </summary>
    void OnClickBossBtn(GameObject go)
    {
        LevelDataMgr mLevelDataMgr = GameProfile.SharedInstance.Player.mLevelDataMgr;
        LevelOpenActionData mData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Boss);
        if (mData == null)
        {
            Debug.LogError("goto boss is error");
            return;
        }

        int levelID = mData.configData.openFuctionValue;
        LevelStats mLevelStats = mLevelDataMgr.GetLevelStatsByLevelId(levelID);
        if (mLevelStats.bIsFirstPass)
        {
            string openTip = "通关第" + mLevelDataMgr.GetLevelNameByLevelID(levelID) + "关后解锁！";
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenGuideCommonDilalog(openTip, GotoWorldMap);
        }
        else
        {
            CharacterStats myChar = WndCharacterSelectUIMgr.Instance.getCurrentCharacterStas();
            // A null current character goes straight on, the same as an unlocked or limited one.
            if (myChar == null || myChar.unlocked || myChar.limited)
            {
                SureToBoss();
            }
            else
            {
                ShowDialogToBuyCharacter(myChar, SureToBoss);
            }
        }
    }

    /// <summary>
    /// Passes callBack to the dialog directly, along with a second action that buys the character.
    /// After a purchase, the character becomes active, the list is reordered for name tags and the
    /// profile is saved before continuing. callBack is also passed as unlockCharacter's other two
    /// callbacks, so whichever one it calls, the chosen mode still opens.
    /// </summary>
    void ShowDialogToBuyCharacter(CharacterStats charStas, System.Action callBack)
    {
        string resourceName = "Face" + charStas.profileImageId;
        ImageCommonDialog.Instance.Open("未购买的角色!",
    "一起跑吧!",
    "购买" + charStas.displayName + "来开始游戏?",
                                        resourceName,
    callBack,
    () =>
    {
        RolePurchaseUtil.Instance.unlockCharacter(charStas,
            () => {
                GameProfile.SharedInstance.Player.activePlayerCharacter = charStas.characterId;
                ISingleton<CharacterListNetWork>.Instance.UpdateCharacterListWithNameTag();
                GameProfile.SharedInstance.Serialize();

                callBack.Invoke();
            }, callBack, callBack);
    });
    }

    /// <summary>
    /// The wait overlay stays up until AskBossInfoSuccess hides it. The boss config reply decides
    /// whether the next screen opens.
    /// </summary>
    void SureToBoss()
    {
        CommonDialogMgr.Instance.WaitUI(true);
        ISingleton<BossNetWork>.Instance.AskBossPlayTimeCost();
        ISingleton<BossNetWork>.Instance.AskBossConfig(AskBossInfoSuccess);

        PELRIMEXLevelOpenActionDataMgr.Instance.ChangeFristOpen(eFuctionAction.eFuctionAction_Boss, false);
    }

    void OnClickPKBtn(GameObject go)
    {
        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PkBtn);
        LevelDataMgr mLevelDataMgr = GameProfile.SharedInstance.Player.mLevelDataMgr;
        LevelOpenActionData mData = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Pk);
        if (mData == null)
        {
            Debug.LogError("goto boss is error");
            return;
        }

        int levelID = mData.configData.openFuctionValue;
        LevelStats mLevelStats = mLevelDataMgr.GetLevelStatsByLevelId(levelID);
        if (mLevelStats.bIsFirstPass)
        {
            string openTip = "通关第" + mLevelDataMgr.GetLevelNameByLevelID(levelID) + "关后解锁！";
            PELRIMEXGuideCommonDilalogMgr.Instance.OpenGuideCommonDilalog(openTip, GotoWorldMap);
        }
        else
        {
            CharacterStats myChar = WndCharacterSelectUIMgr.Instance.getCurrentCharacterStas();
            if (myChar == null || myChar.unlocked || myChar.limited)
            {
                SureToPK();
            }
            else
            {
                ShowDialogToBuyCharacter(myChar, SureToPK);
            }
        }
    }

    /// <summary>
    /// Opens the PK page before closing this dialog, and points the shop's back action at the PK
    /// page.
    /// </summary>
    void SureToPK()
    {
        PkPage.Instance.Open();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PkPage.Instance.Open;
        ClosePELRIMEXChallengeChooseUI();

        PELRIMEXLevelOpenActionDataMgr.Instance.ChangeFristOpen(eFuctionAction.eFuctionAction_Pk, false);
    }

    /// <summary>
    /// On failure, only the overlay is hidden and this dialog stays open. On success, the shop's
    /// back action leads to the boss pre-battle props screen, and that screen's back action leads
    /// to character select.
    /// </summary>
    void AskBossInfoSuccess(bool isSuccess)
    {
        CommonDialogMgr.Instance.WaitUI(false);
        if (isSuccess)
        {
            WndCharacterSelectUIMgr.Instance.OpenBg(true);
            PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI();
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXBoosPrewarPropsManiUI;

            PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;

            ClosePELRIMEXChallengeChooseUI();
        }
    }

    public void OpenPELRIMEXChallengeChooseUI()
    {
        gameObject.SetActive(true);

        UpdateCircle();
    }

    public void ClosePELRIMEXChallengeChooseUI()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing when isOpen is false. Otherwise it refreshes level states before showing the
    /// map.
    /// </summary>
    void GotoWorldMap(bool isOpen = true)
    {
        if (isOpen)
        {
            GameLevelMgr.SharedInstance.UpdateLevelState();
            PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;
            ClosePELRIMEXChallengeChooseUI();
        }
    }

    /// <summary>
    /// Called on every open. It shows each mode's guide circle according to its boss or PK state.
    /// </summary>
    void UpdateCircle()
    {
        bool isAppear = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_PlayBoss);
        bossCircle.SetActive(isAppear);

        isAppear = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_PlayPk);
        pkCircle.SetActive(isAppear);
    }
}
