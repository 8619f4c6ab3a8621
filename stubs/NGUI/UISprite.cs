// Stand-in for NGUI: UISprite, a widget that shows one sprite of an atlas by name, with a fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
    [HideInInspector][SerializeField] UIAtlas mAtlas;
    [HideInInspector][SerializeField] string mSpriteName = "";
    [HideInInspector][SerializeField] float mFillAmount = 1f;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
