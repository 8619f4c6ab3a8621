/*
 * Redeems activation codes against the server. Submit accepts only a 10-character entry, then
 * posts the player's uid and the code to the cdkey endpoint while a wait dialog is shown. In the
 * response handler, a null table means there is no connection. A non-zero error_code shows a
 * localized message if one exists. Success turns data.list into prize entries, registers them,
 * shows them in a reward dialog, closes this panel and refreshes the displayed money.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CDKeyRedeemMgr : MonoBehaviour
{
    private string cdKeyUrl = GlobalConfig.SERVER_URL + "common/cdkey";

    /************************************************************************/
    /* 定义单例 */
    /************************************************************************/

    private static CDKeyRedeemMgr _instance = null;

    /// <summary>
    /// Loads the dialog on first access and reuses the cached component afterwards.
    /// </summary>
    public static CDKeyRedeemMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_CDKey).GetComponent<CDKeyRedeemMgr>();
            }
            return _instance;
        }
    }

    public void Open()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    public void Close()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public GameObject mSubmitBtn;
    public UIInput mKeyInput;

    // Use this for initialization
    void Start()
    {
        addUIEventListener();
    }

    private void addUIEventListener()
    {
        UIEventListener.Get(mSubmitBtn).onClick += onSubmitBtnClick;
    }

    private void onSubmitBtnClick(GameObject go)
    {
        // The length is read from the input's label text. Any length other than 10 shows a prompt
        // and sends nothing.
        int length = mKeyInput.label.text.Length;
        if (length != 10)
        {
            CommonDialogMgr.Instance.OkUI("请正确输入10位激活码!", 0);
            return;
        }
        Hashtable ht = new Hashtable();
        ht.Add("uid", PlayerInfoDataMgr.g_Udid);
        ht.Add("cdkey", mKeyInput.label.text);
        SkyNet.SkyNetDebugLog("uid::" + PlayerInfoDataMgr.g_Udid);
        CommonDialogMgr.Instance.WaitUI(true);
        DatacontrollerMgr.shareInstance().PostMessage(cdKeyUrl, onCDkeySuccess, ht, true);
    }

    private void onCDkeySuccess(Hashtable ht)
    {
        // The wait dialog is dismissed first, on every response path.
        CommonDialogMgr.Instance.WaitUI(false);
        if (ht == null)
        {
            CommonDialogMgr.Instance.OkUI("请先联网，再来兑换激活码！", 0);
            return;
        }
        int errorCode = int.Parse(ht["error_code"].ToString());
        if (errorCode != 0)
        {
            // The key is built from the code, for example error_code 3 gives "errorCode_3". Codes
            // with no localized text return silently.
            string errorkey = "errorCode_" + errorCode;
            string errorValue = StringZh.Txt(errorkey);
            if (!string.IsNullOrEmpty(errorValue))
            {
                CommonDialogMgr.Instance.OkUI(errorValue, 0);
            }
            return;
        }
        List<PrizeShowData> datalist = new List<PrizeShowData>();
        Hashtable data = (Hashtable)ht["data"];
        ArrayList list = (ArrayList)data["list"];
        if (list != null)
        {
            foreach (object obj in list)
            {
                PrizeShowData itemShowData = new PrizeShowData();
                // Entries that are not hashtables are skipped. Each valid entry is both shown and
                // registered with PrizeDataMgrMgr.
                Hashtable itemHashtable = obj as Hashtable;
                if (itemHashtable != null)
                {
                    itemShowData.eGoodsType = (PrizeGoodsType)int.Parse(itemHashtable["goodstype"].ToString());
                    itemShowData.nGoodsId = int.Parse(itemHashtable["goodsid"].ToString());
                    itemShowData.nGoodsNum = int.Parse(itemHashtable["goodsnum"].ToString());
                    datalist.Add(itemShowData);
                    PrizeDataMgrMgr.Instance.AddPrizeItem(itemShowData);
                }
            }
        }
        PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(datalist, "兑换成功");
        Close();
        // Refreshes the character screen's money display after the prizes are added.
        WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
