/*
 * Shows the notice when the player lacks award items for a draw, offering ways to get more. Each
 * route button closes the lottery screen through LotteryMgr, opens another screen, and sets
 * PreWindowCallBack on the shop and other windows so their back action returns to the right
 * screen. The close button only hides this notice.
 */
using UnityEngine;

public class EntityTipNotEnoughUI : MonoBehaviour
{
    public GameObject mgotoEndlessBtn; //去无尽跑
    public GameObject mgotoLevelBtn; //去关卡跑
    public GameObject mCloseBtn;
    public GameObject mgotoLotteryBtn; //去抽奖
	public EntityTipNotEnoughUI()
	{}

    void Start() 
    {
        UIEventListener.Get(mgotoEndlessBtn).onClick += OngotoEndlessBtn;
        UIEventListener.Get(mgotoLevelBtn).onClick += OngotoLevelBtn;
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
        UIEventListener.Get(mgotoLotteryBtn).onClick += OngotoLotteryBtn;
    }

    #region OnClick
    /// <summary>
    /// Opens the prewar props screen over the character select background. The shop goes back to
    /// props, and props goes back to character select.
    /// </summary>
    void OngotoEndlessBtn(GameObject go)
    {
        LotteryMgr.Instance.mEntityLotteryMainUI.CloseEntityLotteryUI();
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI;
        PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
    }

    /// <summary>
    /// Opens LotteryMgr's screen and sets the shop's back action to character select.
    /// </summary>
    void OngotoLotteryBtn(GameObject go)
    {
        LotteryMgr.Instance.mEntityLotteryMainUI.CloseEntityLotteryUI();
        LotteryMgr.Instance.Open();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
    }

    /// <summary>
    /// Updates level state before opening the level map, and sets the shop's back action to the
    /// map.
    /// </summary>
    void OngotoLevelBtn(GameObject go)
    {
        LotteryMgr.Instance.mEntityLotteryMainUI.CloseEntityLotteryUI();
        GameLevelMgr.SharedInstance.UpdateLevelState();
        PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;
    }

    void OnCloseBtn(GameObject go)
    {
        CloseNotEnoughUI();
    }
    #endregion

    #region UI Control
    public void OpenNotEnoughUI()
    {
        gameObject.SetActive(true);
    }

    public void CloseNotEnoughUI()
    {
        gameObject.SetActive(false);
    }
    #endregion

   

}
