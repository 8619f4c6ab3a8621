/*
 * Drives the top currency bar, showing energy, coin and diamond counts plus an energy countdown,
 * and handles the three add buttons. Each button is ignored while the map is dragging and logs a
 * click statistic. It then either starts a direct store purchase, with success and failure
 * handlers that unsubscribe themselves, or closes the current dialog and opens the matching shop
 * view. The player used by the countdown is captured in Open, so Update shows the timer only after
 * Open has run.
 */
using UnityEngine;

public class BackGroundUIMgr : MonoBehaviour 
{
    public GameObject mAddGlodBtn;
    public GameObject mAddDiamondBtn;
    public GameObject mAddEnergyBtn;

    public UILabel mHearLabel;
    public UILabel mCoinLabel;
    public UILabel mDiamondLabel;
    public UILabel mGainEnergyLeftTimeLab;

    public GameObject mBackgroundObj;

    /// <summary>
    /// Product id of the purchase in progress; the success handler ignores events for other ids.
    /// </summary>
    string currentProductId;
    /// <summary>
    /// Set in Open and read by Update for the countdown; UpdataPlayerMoney uses its own local copy.
    /// </summary>
    PlayerStats player;
    /// <summary>
    /// Last formatted countdown; stays empty until player is set.
    /// </summary>
    string strTimeLeft = string.Empty;

	void Awake()
	{
        UIEventListener.Get(mAddEnergyBtn).onClick += OnClickAddEnergyBtn;
		UIEventListener.Get(mAddGlodBtn).onClick += OnClickAddGlodBtn;
        UIEventListener.Get(mAddDiamondBtn).onClick += OnClickAddDiamondBtn;
	}

    /// <summary>
    /// Does nothing while the bar is inactive. Shows the three counts, and hides the countdown
    /// label when energy is 10 or more, showing it below that.
    /// </summary>
    public void UpdataPlayerMoney()
    {
        if (!gameObject.activeSelf) { return; }

        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            mHearLabel.text = "" + player.energyCount;
            mCoinLabel.text = "" + player.coinCount;
            mDiamondLabel.text = "" + player.specialCurrencyCount;

            if (player.energyCount >= 10)
            {
                NGUITools.SetActive(mGainEnergyLeftTimeLab.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(mGainEnergyLeftTimeLab.gameObject, true);
            }
        }
    }

    /// <summary>
    /// Skipped while the map is being dragged or auto-dragged. When PushGiftManager's check passes,
    /// it buys the energy item directly. Otherwise it closes any open dialog, shows the backdrop,
    /// opens the shop main view in its Phy state and fires the energy-click push action.
    /// </summary>
    void OnClickAddEnergyBtn( GameObject go ) 
    {
		if (DragMapTips.bCanMapDrag || DragWorldMapModel.IsAutoDraging){	return	;	}


        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_EnergyBtn);
        if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Top, Accounting_Prop_Type.Energy))
        {
            currentProductId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Energy, -1);
            // Handlers are attached before PurchaseProduct, so a result raised during that call is
            // still received.
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
            SkyNet.PurchaseProduct(currentProductId);
        }
        else
        {
            if (UIDialogMgr.Instance.mCurrentDialog != null)
            {
                UIDialogMgr.Instance.mCurrentDialog.CloseDialog();
            }
            this.OpenBg();
            PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Phy ,0 );
            ISingleton<PushGiftManager>.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_ClickEnergy, null);
        }
	}

    /// <summary>
    /// Success events for other product pelrimex are ignored and leave the handlers attached.
    /// </summary>
    void OnSkyNetUpPropLeveSuccess(string productsId)
    {
        if (productsId == currentProductId)
        {
            SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");
            SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
            GameProfile.SharedInstance.Player.AddSDKSuccessItem(currentProductId);
        }
    }

    /// <summary>
    /// Any failure detaches both handlers, whichever product was being bought, and logs an
    /// analytics event.
    /// </summary>
    void OnSkyNetUpPropLeveFailed(string error)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseFailed() Called!");
        TRAnalytics.logEvent("IAPPurchaseFailed", false, false);
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetUpPropLeveSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetUpPropLeveFailed;
    }

    /// <summary>
    /// Same flow as the energy button, for coins: a direct purchase of the coin item, or the shop
    /// in its Coin state plus the gold-click push action.
    /// </summary>
    void OnClickAddGlodBtn( GameObject go ) 
    {
		if (DragMapTips.bCanMapDrag || DragWorldMapModel.IsAutoDraging){	return	;	}

        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_CoinBtn);
        if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Top, Accounting_Prop_Type.Gold))
        {
            currentProductId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Coin, -1);
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
            SkyNet.PurchaseProduct(currentProductId);
        }
        else
        {
            if (UIDialogMgr.Instance.mCurrentDialog != null)
            {
                UIDialogMgr.Instance.mCurrentDialog.CloseDialog();
            }
            this.OpenBg();
            PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Coin ,0 );
            ISingleton<PushGiftManager>.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_ClickGold, null);
        }
	}

    /// <summary>
    /// Same flow for diamonds, using the Diamond shop state and the diamond-click push action.
    /// </summary>
    void OnClickAddDiamondBtn(GameObject go)
    {
		if (DragMapTips.bCanMapDrag || DragWorldMapModel.IsAutoDraging){	return	;	}

        DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_DiamondBtn);
        if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Top, Accounting_Prop_Type.Diamond))
        {
            currentProductId = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond, -1);
            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetUpPropLeveSuccess;
            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetUpPropLeveFailed;
            SkyNet.PurchaseProduct(currentProductId);
        }
        else
        {
            if (UIDialogMgr.Instance.mCurrentDialog != null)
            {
                UIDialogMgr.Instance.mCurrentDialog.CloseDialog();
            }
            this.OpenBg();
            PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Diamond ,0 );
            ISingleton<PushGiftManager>.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_ClickDiamond, null);
        }
    }

    #region Public Methods

    /// <summary>
    /// Shows the bar, with the backdrop only when isOpenBg is true, and captures the player so the
    /// countdown in Update starts working.
    /// </summary>
    public void Open(bool isOpenBg = true)
    {
        player = GameProfile.SharedInstance.Player;
        NGUITools.SetActive(gameObject, true);
        this.mBackgroundObj.SetActive(isOpenBg);
        UpdataPlayerMoney();
    }

    /// <summary>
    /// Shows the backdrop without touching the bar; the add-button handlers call it before opening
    /// the shop.
    /// </summary>
    public void OpenBg()
    {
        this.mBackgroundObj.SetActive(true);
    }

    public void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }

    #endregion

    /// <summary>
    /// Each frame while active, formats curAddEnergyLeftTime as minutes:seconds, with the seconds
    /// padded to two digits: 125 gives 2:05 and 59 gives 0:59.
    /// </summary>
    void Update()
    {
        if (gameObject.activeSelf)
        {
            if (player != null)
            {
                strTimeLeft = string.Format("{0:D1}", (int)(player.curAddEnergyLeftTime / 60)) + ":" + string.Format("{0:D2}", (int)(player.curAddEnergyLeftTime % 60));
            }
            mGainEnergyLeftTimeLab.text = strTimeLeft;
        }
    }
}
