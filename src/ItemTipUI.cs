/*
 * A tooltip popup for a bag item. OpenItemTipUI finds the player's item and its config, fills the
 * name and description, enables the sell and use buttons from the item's flags, and places itself
 * just below the clicked slot. The sell button closes the tip and passes the cached id to
 * PlayerBagMgr, which opens the sell dialog. The use handler is empty.
 */
using UnityEngine;

public class ItemTipUI : MonoBehaviour
{
    public UILabel mItemExplainLabel;
    public UILabel mItemNanmeLabel;
    public GameObject mUseBtn;
    public GameObject mSellBtn;
    public GameObject mCloseBtn;
    private int mItemThisID = 0; //该物品的全局ID
    void Start()
    {
        UIEventListener.Get(mUseBtn).onClick += OnClickUseBtn;
        UIEventListener.Get(mSellBtn).onClick += OnClickSellBtn;
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;
    }

    private void OnClickUseBtn(GameObject go)
    {

    }

    private void OnClickSellBtn(GameObject go)
    {
        // The tip is hidden before the sell dialog is opened for the same cached id.
        CloseItemTipUI();
        PlayerBagMgr.Instance.OpenBagItemSellUI(mItemThisID);
    }

    private void OnClickCloseBtn(GameObject go)
    {
        CloseItemTipUI();
    }

    public void OpenItemTipUI(int itemThisID, Vector3 srcPos)
    {
        PlayerStats mPlayerStats = GameProfile.SharedInstance.Player;
        if (mPlayerStats != null)
        {
            mItemThisID = itemThisID;
            ItemBaseData GetItemData = mPlayerStats.GetItemBaseData(mItemThisID);
            if(null == GetItemData)
            {
                return;
            }
            ItemData cfgItemData = null;
            if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(GetItemData.itemID, out cfgItemData))
            {
                Debug.LogError("not find itemID = " + GetItemData.itemID);
                return;
            }
            mItemNanmeLabel.text = "" + cfgItemData.strItemName;
            mItemExplainLabel.text = "" + cfgItemData.strDes;

            // Only a flag value of 1 enables a button. Any other value disables it.
            mSellBtn.GetComponent<UIImageButton>().isEnabled = GetItemData.isCanSell == 1 ? true : false;
            mUseBtn.GetComponent<UIImageButton>().isEnabled = GetItemData.isCanUse == 1 ? true : false;

            // The tip is activated before it is positioned, and only after both lookups succeed.
            NGUITools.SetActive(gameObject, true);
            // The slot's world position is applied first, then the offset is added in local space:
            // 104 units down, with z forced to -5.
            this.transform.position = srcPos;
            Vector3 pos = this.transform.localPosition;
            pos += new Vector3(0, -104, 0);
            pos.z = -5;
            this.transform.localPosition = pos;
        }

    }

    public void CloseItemTipUI()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
