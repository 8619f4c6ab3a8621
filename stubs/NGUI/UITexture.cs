// Stand-in for NGUI: UITexture, a widget that shows a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
    [HideInInspector][SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
