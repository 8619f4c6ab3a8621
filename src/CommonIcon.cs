/*
 * Fills one reusable NGUI reward slot with an icon, a count label and an optional name label,
 * skipping any part whose reference is unassigned. The string overload sets the atlas sprite by
 * name. The goods overload either lets UIDialogMgr fill the atlas sprite, or shows a texture that
 * a coroutine keeps polling from EntityAwardCache. mTiao is a separate child object that callers
 * show or move on their own, and CloseCommonIcon hides the whole slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;  

public class CommonIcon : MonoBehaviour {
    public UISprite mItemIcon;

    public UILabel mItemNumLabel;

    public UILabel mItemNameLabel;

    public GameObject mTiao;
    public UITexture  mLoadIcon;

    public void OpenCommonIcon(string iconName, string numLabel, string nameLabel = "") {
        NGUITools.SetActive(gameObject, true);

        if (mItemIcon != null) {
            // Concatenating with an empty string turns a null name into an empty one before it
            // reaches the sprite.
            mItemIcon.spriteName = "" + iconName;
            // Resizes the widget to the sprite's native pixel size, so the slot takes on each
            // icon's own dimensions.
            mItemIcon.MakePixelPerfect();
        }

        if (mItemNumLabel != null) {
            mItemNumLabel.text = "" + numLabel;
        }

        if (mItemNameLabel != null) {
            mItemNameLabel.text = "" + nameLabel;
        }
    }

    public void OpenCommonIcon(PrizeGoodsType goodsType, int goodsID, string numLabel, bool isMakePixel = false, string nameLabel = "") {
        NGUITools.SetActive(gameObject, true);

        if (mItemIcon != null) {
            // Only award-type goods use the loaded texture and every other type is drawn from the
            // atlas; the texture widget and the sprite are toggled opposite to each other.
            bool isLoadIcon = goodsType == PrizeGoodsType.PrizeGoods_Award ? true : false;
            if (mLoadIcon != null) {
                mLoadIcon.gameObject.SetActive(isLoadIcon);
            }
            mItemIcon.gameObject.SetActive(!isLoadIcon);

            if(!isLoadIcon) {
                if (goodsType == PrizeGoodsType.PrizeGoods_LimitCharacter_Prop || goodsType == PrizeGoodsType.PrizeGoods_Character_Theme) {
                    UIDialogMgr.Instance.SetGoodsItemSprite(goodsType, mItemIcon, goodsID, isMakePixel);
                } else {
                    UIDialogMgr.Instance.SetGoodsItemSprite(goodsType, mItemIcon, goodsID, isMakePixel);
                }
            } else {
                StartCoroutine(downLoadPicture(goodsID));
            }
        }

        if (mItemNumLabel != null) {
            mItemNumLabel.text = "" + numLabel;
        }

        if (mItemNameLabel != null) {
            mItemNameLabel.text = "" + nameLabel;
        }
    }
    /// <summary>
    /// Polls the local cache once per frame for a 60 by 60 texture for the id; the loop ends only
    /// when a non-null texture comes back, and Unity stops the coroutine if this object is
    /// deactivated first.
    /// </summary>
    private IEnumerator downLoadPicture(int entityID) {
        Texture2D tex = null;
        while (tex == null) {
            tex = EntityAwardCache.getImageFromLocal(entityID,60,60);
            yield return 0;
        }
        mLoadIcon.mainTexture = tex;
    }

    public void SetTiaoActive(bool isActive) {
        if (mTiao != null) {
            mTiao.SetActive(isActive);
        }
    }

    public void SetTiaoPos(Vector3 pos) {
        if (mTiao != null) {
            mTiao.transform.position = pos;
        }
    }

    public void CloseCommonIcon() {
        NGUITools.SetActive(gameObject,false);
    }
}
