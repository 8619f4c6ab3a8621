// Stand-in for NGUI: UIButtonColor, the base of UIButton: a button's state (normal, pressed, disabled) and whether it takes input.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    // The object whose look follows the state; this object when none is set.
    public GameObject tweenTarget;

    protected State mState = State.Normal;
    // Stands for the button's collider: NGUI turns it off to disable the button.
    [HideInInspector][SerializeField] bool mColliderEnabled = true;

    public virtual bool isEnabled
    {
        get { return enabled && mColliderEnabled; }
        set
        {
            if (isEnabled == value) return;
            mColliderEnabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected virtual void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }
}
