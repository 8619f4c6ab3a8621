/*
 * Displays one prize slot with an icon, name and count, choosing between a downloaded texture and
 * an atlas sprite.
 */
using UnityEngine;

public class RealEntityItem : MonoBehaviour
{
    public UISprite IconSprite;
    public UITexture tex;
    public UILabel name;
    public UILabel num;

    public void SetupItem(Texture2D tex, string strName, int nNum, int itemId)
    {
        this.gameObject.SetActive(true);

        // The downloaded texture is used only for item id 0; any other id, or a missing texture,
        // shows the item's atlas sprite instead.
        if (tex != null &&itemId==0)
        {
            this.tex.gameObject.SetActive(true);
            IconSprite.gameObject.SetActive(false);
            this.tex.mainTexture = tex;
        }
        else
        {
            this.tex.gameObject.SetActive(false);
            IconSprite.gameObject.SetActive(true);
            UIDialogMgr.Instance.SetItemSpriteAtlasForItemID(IconSprite, itemId, false, false);
        }

        name.text = strName;
        num.text = string.Empty + nNum;
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
