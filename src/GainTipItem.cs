/*
 * A single floating tip: it sets an icon from the gain type and a signed number label, drives the
 * UIUpFadeOut on the same object, and can be hidden with the fade reset.
 */
using UnityEngine;

public class GainTipItem : MonoBehaviour {

    public UISprite mGainType;
    public UILabel numLabel;
    private UIUpFadeOut mUIUpFadeOut;

    public void StartUpFadeOut(float durTime)
    {
        // The component is looked up once, on the first fade, and cached after that.
        if (mUIUpFadeOut == null)
        {
            mUIUpFadeOut = gameObject.GetComponent<UIUpFadeOut>();
        }
        mUIUpFadeOut.StartUpFade(durTime);
    }

    public void SetGainTipItem(eGainType gainType,int num, bool isAdd)
    {
        mGainType.spriteName = "" + TipContentMgr.GetGainTypeSpriteName(gainType);
        mGainType.MakePixelPerfect();
        // For example, num 5 with isAdd false shows "-5".
        numLabel.text = (isAdd ? "+" : "-") + num;
    }

    public void CloseItem()
    {
        gameObject.SetActive(false);
        if (mUIUpFadeOut != null)
        {
            mUIUpFadeOut.ResetUpFade();
        }
    }
}
