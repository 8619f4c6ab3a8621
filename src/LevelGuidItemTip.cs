/*
 * Shows a goods tip: Open activates the object, sets the icon and name through UIDialogMgr from
 * the goods type and id, and fills the description; Close hides it.
 */
using UnityEngine;

/// <summary>
/// 出现提示的  item tip;
/// </summary>
public class LevelGuidItemTip : MonoBehaviour
{

	public UISprite mItemSprite;
	public UILabel mNameLabel;
	public UILabel mDesLabel;

	public void Open (PrizeGoodsType goodsType,int goodsID, string des)
	{
		gameObject.SetActive(true);
		UIDialogMgr.Instance.SetGoodsItemSprite(goodsType, mItemSprite, goodsID, false, false);
		mNameLabel.text = string.Empty + UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(goodsType, goodsID);
		mDesLabel.text = string.Empty + des;
	}

	public void Close ()
	{
		gameObject.SetActive(false);
	}

}
