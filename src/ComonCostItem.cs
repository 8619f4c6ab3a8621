/*
 * Shows one cost line for an item. The amount goes to the label first, then the item's config
 * decides what shows beside it: the icon sprite, or the ready label in its place for item type 3.
 */
using UnityEngine;

public class ComonCostItem : MonoBehaviour 
{
	public UILabel mCostLabel;
	public UISprite mItemSprite;
	public UILabel mReadyLabel;
	public void OpenCostItem(int itemID, float costNum)
	{
		gameObject.SetActive(true);
		string costLabel = "" + costNum;
		// With the MM flag on, item 1003 gets a two-decimal look, so a cost of 6 shows "6.00".
		if (GlobalConfig.IsMM && itemID == 1003)
		{
			costLabel += ".00";
		}
		mCostLabel.text = costLabel;
		
		ItemData itemData = null;
		if( !(LoadConfigMgr.Instance.mDicItemData.TryGetValue(itemID, out itemData)) )
		{
			Debug.LogError("not find item id = " + itemID);
			return;
		}
		if (itemData.nItemType == 3)
		{
			mItemSprite.gameObject.SetActive(false);
			if (mReadyLabel != null)
			{
				mReadyLabel.gameObject.SetActive(true);
			}
		}
		else
		{
			if (mReadyLabel != null)
			{
				mReadyLabel.gameObject.SetActive(false);
			}
			mItemSprite.gameObject.SetActive(true);
			UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mItemSprite, itemData.nItemIcon);
		}
	}
	
	public void CloseCostItem()
	{
		gameObject.SetActive(false);
	}
}
