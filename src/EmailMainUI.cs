/*
 * Runs the mail window. OpenEmailUI shows it and requests the mail list; the callback fills the
 * rows and shows an empty-list tip. When a row's receive request returns, GetAward turns each
 * reward into PrizeShowData and credits it to the player profile. It then saves the profile and
 * starts rotating the clicked row (mItem2FadeOut) out. About 0.6 s later, a coroutine hides that
 * row, shows the reward dialog from getEmailData, and requests a fresh list and a fresh unread
 * count. getEmailData is shared state between GetAward and that delayed coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EmailMainUI : MonoBehaviour
{
    public GameObject CloseBtn;
    public Transform root;
    public GameObject ItemSoureceGo;
    public GameObject StaticTipsLab;
    public UIGrid mGrid;
    private UIScrollView scrollView;

    List<EmailItem> emailItemLst = new List<EmailItem>();
    private int nTestCount = 10;
    const int g_Start_pos = 260;
    [HideInInspector]
    public GameObject mItem2FadeOut;
    /// <summary>
    /// Filled by GetAward and read later by RestrictWithinBounds for the reward dialog. A second
    /// GetAward inside the 0.6 s wait replaces its contents first.
    /// </summary>
    List<PrizeShowData> getEmailData;
    void Start()
    {
        UIEventListener.Get(CloseBtn).onClick += OnClickCloseBtn;
    }

    public void OpenEmailUI()
    {
        gameObject.SetActive(true);
        ISingleton<MailMgr>.Instance.ReqMailList(PlayerInfoDataMgr.g_Udid, PlayerInfoDataMgr.g_ChannelId, UpdateEmailUI);
    }

    void UpdateEmailUI(List<MailData> mailDataList)
    {
        // A list response can arrive after the window has closed; nothing is rebuilt in that case.
        if(!gameObject.activeSelf)
        {
            return;
        }
        // Only a non-null empty list shows the tip; a null list hides it.
        if (mailDataList != null && mailDataList.Count == 0)
        {
            StaticTipsLab.SetActive(true);
        }
        else
        {
            StaticTipsLab.SetActive(false);
        }

        // The list, row cache, row template, parent and grid go to the shared helper that builds
        // or reuses the EmailItem rows.
        UIUpdateItemUtility.UpdateItem<MailData, EmailItem>(mailDataList, emailItemLst, ItemSoureceGo, root, mGrid);
        if (scrollView == null)
        {
            // The scroll view is looked up once and cached, then reset to the top after each
            // rebuild.
            scrollView = GetComponentInChildren<UIScrollView>();
        }
        if (scrollView != null)
        { 
            scrollView.ResetPosition();
        }
    }

    public void CloseEmailUI()
    {
        if (gameObject.activeSelf)
        {            
            gameObject.SetActive(false);
            WndCharacterSelectUIMgr.Instance.OpenBg(false);
        }
    }

    void OnClickCloseBtn(GameObject go)
    {
        CloseEmailUI();
        // After closing, the unread mail count is requested so the character-select screen can
        // refresh its mail tip.
        ISingleton<MailMgr>.Instance.ReqMailNum(PlayerInfoDataMgr.g_Udid, PlayerInfoDataMgr.g_ChannelId, WndCharacterSelectUIMgr.Instance.UpdateEmailTip);
    }

    public void FadeOutItem(GameObject Item)
    {  
        // Rotates the row to 90 degrees on x over 0.5 s, so it turns edge-on before being hidden.
        iTween.RotateTo(Item, iTween.Hash("x", 90f, "time", 0.5f));       
        StartCoroutine(RestrictWithinBounds(Item));
    }
       
    IEnumerator RestrictWithinBounds(GameObject Item)
    {
        // The 0.6 s wait is slightly longer than the 0.5 s tween, so the row is hidden only after
        // the rotation ends.
        yield return new WaitForSeconds(0.6f);        
        Item.SetActive(false); 
        PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(getEmailData, "恭喜您获得");
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false);
        // The list and the count are both requested again so the received mail disappears and the
        // tip updates.
        ISingleton<MailMgr>.Instance.ReqMailList(PlayerInfoDataMgr.g_Udid, PlayerInfoDataMgr.g_ChannelId, UpdateEmailUI);
        ISingleton<MailMgr>.Instance.ReqMailNum(PlayerInfoDataMgr.g_Udid, PlayerInfoDataMgr.g_ChannelId, WndCharacterSelectUIMgr.Instance.UpdateEmailTip);   
    }
    public void GetAward(List<MailReward> info)
    {
        if (getEmailData == null)
        {
            getEmailData = new List<PrizeShowData>();
        }
        // The list is reused across calls and emptied first, so the dialog shows only this
        // response's rewards.
        getEmailData.Clear();

        for (int i = 0; i < info.Count; i++)
        {
            MailReward tReward = info[i]; 
            PrizeShowData tData = new PrizeShowData();
            tData.eGoodsType = (PrizeGoodsType)info[i].prize_type;
            tData.nGoodsId = info[i].prize_id;
            tData.nGoodsNum = info[i].prize_count;
            getEmailData.Add(tData);   
            if (tReward != null)
            {
                PrizeGoodsType tempType = (PrizeGoodsType)tReward.prize_type;
                if (tempType == PrizeGoodsType.PrizeGoods_Item)
                {
                    string parameter = string.Empty;
                    ItemData tItemData = null;
                    // Item prizes are credited only if the item id exists in the local item table.
                    // Coin and diamond items pass their storage type as a numeric string, and
                    // other items pass an empty parameter.
                    if (LoadConfigMgr.Instance.mDicItemData.TryGetValue(getEmailData[i].nGoodsId, out tItemData))
                    {
                        eItemType eType = (eItemType)tItemData.nItemType;
                        if (eType == eItemType.ItemType_Coin)
                        {
                            parameter = ((int)PlayerStorageMgr.PlayerStorageItemType.ePST_BuyGold) + string.Empty;
                        }
                        else if (eType == eItemType.ItemType_Diamond)
                        {
                            parameter = ((int)PlayerStorageMgr.PlayerStorageItemType.ePST_BuyDiamond) + string.Empty; 
                        }

                        GameProfile.SharedInstance.Player.CommonAddAwardItem(tempType, tReward.prize_id, tReward.prize_count, parameter);
                    }
                }
                else
                {
                    // Non-item prize types are credited directly, with no parameter.
                    GameProfile.SharedInstance.Player.CommonAddAwardItem(tempType, tReward.prize_id, tReward.prize_count);
                }                
            }
        }

        if (mItem2FadeOut != null)
        {
            FadeOutItem(mItem2FadeOut);
        }
        
        // The profile is saved after all rewards are added, and the currency display is then
        // refreshed.
        GameProfile.SharedInstance.Serialize();
        WndCharacterSelectUIMgr.Instance.UpdataCharMoney();

    }
}
