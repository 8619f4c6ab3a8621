// Stand-in for NGUI: UIImageButton, a button that shows a normal, pressed or disabled sprite on its target.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string pressedSprite;
    public string disabledSprite;

    // Stands for the button's collider: NGUI turns it off to disable the button.
    [HideInInspector][SerializeField] bool mColliderEnabled = true;

    public bool isEnabled
    {
        get { return mColliderEnabled; }
        set
        {
            if (mColliderEnabled == value) return;
            mColliderEnabled = value;
            UpdateImage();
        }
    }

    void OnEnable()
    {
        if (target == null)
        {
            UISprite[] sprites = GetComponentsInChildren<UISprite>();
            if (sprites.Length > 0) target = sprites[0];
        }
        UpdateImage();
    }

    void UpdateImage()
    {
        if (target == null) return;
        SetSprite(isEnabled ? normalSprite : disabledSprite);
    }

    void OnPress(bool pressed)
    {
        if (pressed) SetSprite(pressedSprite);
        else UpdateImage();
    }

    // An empty name leaves the sprite as it is.
    void SetSprite(string sprite)
    {
        if (target == null || string.IsNullOrEmpty(sprite)) return;
        target.spriteName = sprite;
    }
}
