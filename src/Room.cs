/*
 * Represents one entry in the room list. SetValue fills the cost and reward labels from a config
 * row, and a click checks whether the player can pay. If coins (type 1) or special currency (type
 * 2) fall short, it buys the shortfall through SkyNet, either at once or after a confirm dialog. A
 * successful purchase replays the click. When the player can pay, or for any other type, it starts
 * matching on the search page using the room id stored in the static cursorRoomId.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public UILabel reward1;
    public UILabel reward2;
    public UILabel cost;

    /// <summary>
    /// Set by SetValue, which must run before the button is clicked, because the click and purchase
    /// handlers read it.
    /// </summary>
    PVPSceneConfigData _configData;

    public GameObject bnt;

    /// <summary>
    /// Static, so SearchPageCS can read the last clicked room for matching and for showing rewards.
    /// </summary>
    public static int cursorRoomId;

    /// <summary>
    /// Chooses which statistics counter a click adds to. Values outside 0 to 3 count nothing.
    /// </summary>
    public int roomType = 0;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(bnt).onClick += OnClickEnterRoomBtn;
    }

    public void SetValue(PVPSceneConfigData configData)
    {
        _configData = configData;
        cost.text = configData.consume_count.ToString();
        reward1.text = configData.reward_count.ToString();
        reward2.text = configData.reward_pointscore.ToString();
    }

    void OnClickEnterRoomBtn(GameObject btn)
    {
        #region DianleStatistics
        switch(this.roomType)
        {
            case 0:
                DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PK688CBtn);
                break;
            case 1:
                DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PK1588CBtn);
                break;
            case 2:
                DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PK10DBtn);
                break;
            case 3:
                DLStatisticsBtn.Instance.AddDLStatisticsBtnCount(DLSatisticsState.eDLSatisticsState_PK25DBtn);
                break;
                
        }
        #endregion

        // Stored before the payment check, so even a click that ends in a purchase prompt changes
        // the selected room.
        cursorRoomId = _configData.id;
        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        if (_configData.type == 1)
        {
            if (_configData.consume_count > playerStats.coinCount)
            {
                // Shortfall, e.g. a cost of 688 with 500 coins held gives 188.
                int differNum = _configData.consume_count - playerStats.coinCount;

                // When this returns true, the purchase starts at once with no dialog, and -1 is
                // passed to the shop lookup in place of the shortfall.
                if(ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Pk, Accounting_Prop_Type.Gold))
                {
                    SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPvPCoinSuccess;
                    SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPvPCoinFailed;
					differNum = -1;
                    string id = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Coin, differNum);
                    SkyNet.PurchaseProduct( id );
                }
				else
                {
                    // The handler clears the dialog's whole delegate when it runs, so it fires
                    // once. It captures differNum for the later lookup.
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate(bool isOk)
                    {
                        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;

                        if (isOk)
                        {
                            // Handlers are added for each purchase, and whichever result arrives
                            // removes both.
                            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPvPCoinSuccess;
                            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPvPCoinFailed;
                            string id = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Coin, differNum);
                            SkyNet.PurchaseProduct(id);
                        }
                    };
                    CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + "金币才能进行PK," + PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(eItemType.ItemType_Coin, differNum) + "？");
                }
                // Matching does not start here. It resumes only through the success handler
                // replaying the click.
                return;
            }
		}
		else if (_configData.type == 2)
        {
            // Mirrors the coin branch, using special currency and the diamond handlers.
            if (_configData.consume_count > playerStats.specialCurrencyCount)
            {
                int differNum = _configData.consume_count - playerStats.specialCurrencyCount;

                if (ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Pk, Accounting_Prop_Type.Diamond))
                {
                    SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPvPDiamondSuccess;
                    SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPvPDiamondFailed;
					differNum = -1;
                    string id = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond, differNum);
                    SkyNet.PurchaseProduct( id );
                }
				else
                {
                    CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += delegate(bool isOk)
                    {
                        CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;

                        if (isOk)
                        {
                            SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPvPDiamondSuccess;
                            SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPvPDiamondFailed;
                            string id = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond, differNum);
                            SkyNet.PurchaseProduct(id);
                        }
                    };
                    CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum + "钻石才能进行PK," + PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(eItemType.ItemType_Diamond, differNum) + "？");
                }
                return;
        }

        }

        // PkPage.Instance also makes the panel the current dialog before the search page starts
        // matching.
        PkPage.Instance.ShowSearchPage();
        SearchPageCS.Instance.On_StartMatch();

        if(playerStats != null)
        {
            // Each match start adds one to the PvP-count achievement and saves the profile.
            playerStats.AddAchieveCount(eAchievementType.eAchievementType_PvPCount, 1, true);
            GameProfile.SharedInstance.Serialize();
        }

    }

    void OnSkyNetPvPCoinSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        // Unsubscribes both handlers so that a later purchase elsewhere does not reach this room.
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPvPCoinSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPvPCoinFailed;

        PlayerStats playerStats = GameProfile.SharedInstance.Player;
		playerStats.AddSDKSuccessItem( productsId );

        // Replays the click, whose argument is ignored, only if the balance now covers the cost.
        // Otherwise nothing more happens.
        if (_configData.consume_count <= playerStats.coinCount)
        {
            OnClickEnterRoomBtn(null);
        }
    }

    void OnSkyNetPvPCoinFailed(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        // A failed purchase only unsubscribes, and the player stays on the room list.
        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPvPCoinSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPvPCoinFailed;
    }

    void OnSkyNetPvPDiamondSuccess(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPvPDiamondSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPvPDiamondFailed;

        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        playerStats.AddSDKSuccessItem(productsId);
		
        // Same replay rule as the coin case, checked against special currency.
        if (_configData.consume_count <= playerStats.specialCurrencyCount)
        {
            OnClickEnterRoomBtn(null);
        }
    }

    void OnSkyNetPvPDiamondFailed(string productsId)
    {
        SkyNet.SkyNetDebugLog("OnSkyNetPurchaseSuccess() Called!");

        SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPvPDiamondSuccess;
        SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPvPDiamondFailed;
    }
}
