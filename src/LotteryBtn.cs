/*
 * Fills a draw button from a LotteryButton. Paid buttons show the count label, the price and the
 * cost icon, while free buttons show only mFreeLabel when it is assigned.
 */
using UnityEngine;

public class LotteryBtn : MonoBehaviour {
    public UISprite icon;
    public UILabel price;
    public UILabel num;
    public LotteryButton info;
    public UILabel mFreeLabel;
    public void SetValue(LotteryButton btn, bool isFree = false)
    {
        info = btn;
        if (!isFree)
        {
            // The count label wraps btn.times in fixed text, so times 10 gives the prefix, "10",
            // then the suffix.
            num.text = "寻宝" + btn.times + "次";
            price.text = btn.cost_count.ToString();
            // cost_by values 1 to 4 each pick a sprite, and any other value leaves the icon's
            // previous sprite in place.
            if (btn.cost_by == 1) { icon.spriteName = "PkCredits"; }
            else if (btn.cost_by == 2) { icon.spriteName = "1002"; }
            else if (btn.cost_by == 3) { icon.spriteName = "1001"; }
            else if (btn.cost_by == 4) { icon.spriteName = "9001"; }
            if (mFreeLabel != null) { mFreeLabel.gameObject.SetActive(false); }
            icon.gameObject.SetActive(true);
            price.gameObject.SetActive(true);
            num.gameObject.SetActive(true);
        }
        else
        {
            if (mFreeLabel != null) { mFreeLabel.gameObject.SetActive(true); }
            icon.gameObject.SetActive(false);
            price.gameObject.SetActive(false);
            num.gameObject.SetActive(false);
        }
    }
}
