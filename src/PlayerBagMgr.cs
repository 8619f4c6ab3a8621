/*
 * A lazy singleton for the bag dialog that routes calls between the bag grid and the sell dialog.
 * It passes its own UpdataSellItemCalllBack to the sell dialog, and that is how a sale reaches the
 * grid.
 */
using UnityEngine;

public class PlayerBagMgr : MonoBehaviour
{
    private static PlayerBagMgr instance = null;
    public static PlayerBagMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access loads the dialog through UIDialogMgr. The loaded object must
                // carry a PlayerBagMgr component.
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndPlayerBagUIMgr);
                instance = go.GetComponent<PlayerBagMgr>();
            }
            return instance;
        }
    }

    public PlayerBagMainUI mPlayerBagMainUI;
    public BagItemSellUI mBagItemSellUI;
    
    public void OpenBagMainUI()
    {
        if (mPlayerBagMainUI != null)
        {
            mPlayerBagMainUI.OpenPlayerBagMainUI();
        }
    }

    public void CloseBagMainUI()
    {
        if (mPlayerBagMainUI != null)
        {
            mPlayerBagMainUI.ClosePlayerBagMainUI();
        }
    }

    public void UpdataSellItemCalllBack(int thisItemID, bool isNeedNum)
    {
        if (mPlayerBagMainUI != null)
        {
            // Forwards the sale result to the bag grid, which ignores it when inactive.
            mPlayerBagMainUI.UpdataSellItem(thisItemID,isNeedNum);
        }
    }

    public void OpenBagItemSellUI(int thisItemID)
    {
        if (mBagItemSellUI != null)
        {
            // Passes UpdataSellItemCalllBack so the finished sale routes back through this
            // manager.
            mBagItemSellUI.OpenBagItemSellUI(thisItemID, UpdataSellItemCalllBack);
        }
    }
}
