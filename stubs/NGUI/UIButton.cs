// Stand-in for NGUI: UIButton, a UIButtonColor that also swaps the sprite of its target for each state.
using UnityEngine;

public class UIButton : UIButtonColor
{
    [HideInInspector][SerializeField] string mNormalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    // The sprite of the target object (found without adding one).
    UISprite targetSprite
    {
        get
        {
            GameObject go = tweenTarget != null ? tweenTarget : gameObject;
            UISprite[] sprites = go.GetComponents<UISprite>();
            return sprites.Length > 0 ? sprites[0] : null;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        UISprite sprite = targetSprite;
        if (string.IsNullOrEmpty(mNormalSprite) && sprite != null) mNormalSprite = sprite.spriteName;
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        switch (state)
        {
            case State.Normal: SetSprite(mNormalSprite); break;
            case State.Hover: SetSprite(hoverSprite); break;
            case State.Pressed: SetSprite(pressedSprite); break;
            case State.Disabled: SetSprite(disabledSprite); break;
        }
    }

    // An empty name leaves the sprite as it is.
    void SetSprite(string sp)
    {
        UISprite sprite = targetSprite;
        if (sprite != null && !string.IsNullOrEmpty(sp) && sprite.spriteName != sp) sprite.spriteName = sp;
    }
}
