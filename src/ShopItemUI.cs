/*
 * One shop row. OpenShopItemUI shows the row, stores the product ID and fills the amount, discount
 * and price labels from a ShopBaseData, and a button click passes the stored ID to
 * SkyNet.PurchaseProduct.
 */
using UnityEngine;

public class ShopItemUI : MonoBehaviour
{
    public GameObject mBuyItemBtn;

    //钻石或者金币数量
    public UILabel mItemNumLabel;
    public UILabel mReadyMoneyLabel;

    public Transform mDiscountTrans;
    public UILabel mDiscountLabel;

    private string mStrShopID;

    void Start()
    {
        // The listener is attached once, in Start.
        UIEventListener.Get(mBuyItemBtn).onClick += OnClickBuyItemBtn;
    }

    private void OnClickBuyItemBtn(GameObject go)
    {
        // mStrShopID is null until OpenShopItemUI has run.
        SkyNet.PurchaseProduct(mStrShopID);
    }

    public void OpenShopItemUI(ShopBaseData data)
    {
        gameObject.SetActive(true);

        mStrShopID = data.strShopID;

        if (2 == data.nItemType)
        {
            mItemNumLabel.text = string.Empty + data.nItemNum + "钻石";
        }
        else if (1 == data.nItemType)
        {
            mItemNumLabel.text = string.Empty + data.nItemNum + "金币";
        }
        else
        {
            mItemNumLabel.text = string.Empty;
        }

        // The discount label is only touched when mDiscountTrans is assigned.
        if (mDiscountTrans != null)
        {
            if (0 != data.nDiscount)
            {
                // A discount of 8 shows as "8折".
                mDiscountLabel.text = string.Empty + data.nDiscount + "折";
            }
            else
            {
                mDiscountLabel.text = string.Empty;
            }
        }

        // Only the bare price number is shown, with no currency symbol.
        mReadyMoneyLabel.text = string.Empty + data.nReadlyMoneyNum;
    }

    public void CloseShopItemUI()
    {
        gameObject.SetActive(false);
    }
}
