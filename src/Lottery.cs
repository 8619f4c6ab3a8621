/*
 * Fills one prize row with an icon, a name and a count, through SetValue or the separate setters,
 * and Open and Close toggle the whole row. Award-type prizes get a 60x60 texture polled from
 * EntityAwardCache every frame until it is present. Other types use a sprite from UIDialogMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lottery : MonoBehaviour {
    public UISprite icon;
    public UILabel itemName;
    public LotteryItem lItem;
    public UITexture mLoadIcon;
    public UILabel mNumLabel;

    public void SetValue(LotteryItem item)
    {
        lItem = item;
        SetIcon((PrizeGoodsType)item.type, item.award_id);
        SetNameLabel(item.lotter_name);
    }

    public void SetIcon(PrizeGoodsType type,int itemID)
    {
        bool isCustom = type == PrizeGoodsType.PrizeGoods_Award ? true : false;
        mLoadIcon.gameObject.SetActive(isCustom);
        icon.gameObject.SetActive(!isCustom);
        if (!isCustom)
        {
			// Limit-character props pass true as the fourth argument, and every other sprite type
			// passes false.
			if (type == PrizeGoodsType.PrizeGoods_LimitCharacter_Prop)
			{
				UIDialogMgr.Instance.SetGoodsItemSprite(type, icon, itemID, true, false);
			}
			else
			{
				UIDialogMgr.Instance.SetGoodsItemSprite(type, icon, itemID, false, false);
			}
        }
        else
        {
            StartCoroutine(downLoadPicture(itemID));
        }
    }
    public void SetNameLabel(string name)
    {
        itemName.text = name;
    }
    public void SetNumLabel(int num)
    {
        // Concatenating with string.Empty turns the int into text, so 3 becomes "3".
        mNumLabel.text = string.Empty + num;
    }
    IEnumerator downLoadPicture(int entityID)
    {
        Texture2D tex = null;
        while (tex == null)
        {
            tex = EntityAwardCache.getImageFromLocal(entityID, 60, 60);
            yield return 0;
        }
        mLoadIcon.mainTexture = tex;
    }
    public void Open()
    {
        this.gameObject.SetActive(true);
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
