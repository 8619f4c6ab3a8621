/*
 * One announcement entry: it shows the entry's text and picture, taking the picture from the local
 * cache or else downloading and caching it. A loading icon spins until the picture is shown. A
 * click on the picture opens the screen chosen by the entry's numeric web_url code and then closes
 * the announcement window.
 */
using System;
using System.Collections;

using UnityEngine;

public class AnnouncementImageItem : MonoBehaviour
{
    private AnnouncementItemDataStruct data;
    [SerializeField] private UILabel content;
    [SerializeField] private UITexture texture;
    [SerializeField] private UISprite loading;

    /// <summary>
    /// Rotation speed of the loading icon in degrees per second around z.
    /// </summary>
    private float speed = -20;

    public void setData(AnnouncementItemDataStruct tData)
    {
        data = tData;
        content.text = tData.content; 
        // The texture stays hidden until a picture arrives, so a picture from earlier data is not
        // shown meanwhile.
        texture.enabled = false;
        refreshImage();
    }

    public void refreshImage()
    {
        NGUITools.SetActive(loading.gameObject, true);
        // Assigning with = replaces any earlier handler, so repeated refreshes do not stack click
        // callbacks.
        UIEventListener.Get(texture.gameObject).onClick = OnClickItem;

        // The cache reader is given a 617 x 251 starting size.
        Texture2D tex = AnnouncementImageCache.getImageFromLocal(data.pic_url, 617, 251);
        if (tex == null)
        {
            // On a cache miss the picture is downloaded, shown, and then written to the cache for
            // the next refresh.
            StartCoroutine(downLoadPicture(data.pic_url, (Texture2D obj) => { OnLoadImageFinish(obj); AnnouncementImageCache.saveImageToLocal(obj, data.pic_url); }));
        }
        else
        {
            OnLoadImageFinish(tex);
        }
    }

    private void OnLoadImageFinish(Texture2D tex)
    {
        texture.mainTexture = tex;
        texture.enabled = true;
        NGUITools.SetActive(loading.gameObject, false);
    }

    private void OnClickItem(GameObject go)
    {
        // web_url holds an integer code; each case opens a target screen, and some also set which
        // screen the opened one returns to through PreWindowCallBack.
        switch (data.web_url)
        {
            //商店--金币代购
            case 1:
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_Phy);
                break;
            //角色升级
            case 2:
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI(); 
                PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;
                PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
                break;
            //赛前道具强化
            case 3:
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI();
                PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
                break;
            //游戏内道具取消
            case 4:
                break;
            //超值礼包三
            case 5:
                // Gift-pack cases return early when the given character is already bought;
                // returning skips the close at the end, so the announcement window stays open.
                if (GameProfile.SharedInstance.IsCharacterBuyed(1005))
                {
                    return;
                }  
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift);
                break;
            //超值礼包一
            case 6:
                if (GameProfile.SharedInstance.IsCharacterBuyed(1004))
                {
                    return;
                }   
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift, 2);
                break;
            // 开服福利站
            case 7:
                if (GameProfile.SharedInstance.IsCharacterBuyed(1003))
                {
                    return;
                }   
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift);
                break;
            //超值礼包二
            case 8:   
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift, 1);
                break;
            //赠送道具界面
            case 9:
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI();
                PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI;
                PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
                break;
            //邮件界面
            case 10:
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                MailMgr.bIsClickOpenMailUI = true;
                EmailUIMgr.Instance.OpenEmailMainUI();
                break;
            //无尽界面
            case 11:
                GameLevelMgr.SharedInstance.UpdateLevelState();
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);
                PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI();
                PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;
                break;
            //超值礼包四
            case 12:
                if (GameProfile.SharedInstance.IsCharacterBuyed(1008))
                {
                    return;
                }
                WndCharacterSelectUIMgr.Instance.OpenBg(true);
                PELRIMEXShopMgr.Instance.OpenPELRIMEXShopMain(ePELRIMEXShopDataState.ePELRIMEXShopMainUIState_SuperGift,7);
                break;
            default:
                // Unknown codes also return without closing; case 4 breaks and so still closes the
                // window.
                return;
        }
        // Reached only after a case that breaks; Close is passed null because no button object is
        // involved.
        AnnouncementImageWindow.Instance.Close(null);
    }

    private IEnumerator downLoadPicture(string url, Action<Texture2D> cb)
    {
        WWW www = new WWW(url);
        yield return www;
        // The callback runs only when the download has no error; otherwise the loading icon keeps
        // spinning and the picture stays hidden.
        if (string.IsNullOrEmpty(www.error))
        {
            cb(www.texture);
            www.Dispose();
        }
    }

    private void Update()
    {
        // The icon turns only while visible; speed times frame time gives -20 degrees per second.
        if (loading.gameObject.activeInHierarchy)
        {
            loading.transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
        }
    }
}
