/*
 * One icon-and-count slot used by the level chooser for costs and rewards: the icon is set through
 * UIDialogMgr by item id, or by prize type and id, and mTiaoTrans, when assigned, moves to a given
 * world position.
 */
using UnityEngine;

public class ChooseLevelCommItem : MonoBehaviour {
    public UISprite IconSprite;
	public UILabel NumberLabel;

    public Transform mTiaoTrans;

	public void SetIconSprite(int itemId, bool makePixelPerfect = false)
	{
		UIDialogMgr.Instance.SetItemSpriteAtlasForItemID(IconSprite, itemId, makePixelPerfect);
	}

    public void SetIconSprite(PrizeGoodsType prizeType, int itemId, bool makePixelPerfect = false)
    {
        UIDialogMgr.Instance.SetGoodsItemSprite(prizeType, IconSprite, itemId, makePixelPerfect);
    }

    public void SetNumber(int nNumber, string name = "")
    {
        // With no name the text starts with a space, e.g. " x5".
        NumberLabel.text = name + " x" + nNumber;
    }

    public void UpdateDiaoPos(Vector3 diaoPos)
    {
        if (mTiaoTrans == null)
        {
            return;
        }
        mTiaoTrans.position = diaoPos;
    }

	public void Open () {
		gameObject.SetActive (true);
	}

	public void Close() {
		gameObject.SetActive (false);
	}
}
