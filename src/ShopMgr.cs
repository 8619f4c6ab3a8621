/*
 * Loads the shop dialog the first time Instance is read, caches its ShopMgr, and forwards
 * OpenShopMainUI to mShopMainUI only when it is assigned.
 */
using UnityEngine;

public class ShopMgr : MonoBehaviour
{
    private static ShopMgr instance;

    public ShopMainUI mShopMainUI;

    public static ShopMgr Instance
    {
        get{
            if (instance == null)
            {
                GameObject shop = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndShop);
                instance = shop.GetComponent<ShopMgr>();
            }
            return instance;
        }
    }

    public void OpenShopMainUI()
    {
        if (mShopMainUI != null)
        {
            mShopMainUI.OpenShopMainUI();
        }
    }
}
