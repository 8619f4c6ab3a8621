// Stand-in for NGUI: UIToggle, a checkbox or radio button. Toggles of the same group (non-zero) are checked one at a time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a checked flag and, when a toggle of a non-zero group is checked, unchecks the other
/// enabled toggles of that group; unlike NGUI, Set here shows no check sprite and calls no onChange
/// delegates.
/// </summary>
public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();

    public int group = 0;
    public bool startsActive = false;
    // In a group, whether the checked toggle may be unchecked without checking another.
    public bool optionCanBeNone = false;

    bool mIsActive = true;
    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    [System.Obsolete("Use 'value' instead")]
    public bool isChecked { get { return value; } set { this.value = value; } }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
        }
        else if (mIsActive != state)
        {
            if (group != 0 && state)
            {
                for (int i = 0, imax = list.Count; i < imax; )
                {
                    UIToggle cb = list[i];
                    if (cb != null && cb != this && cb.group == group) cb.Set(false);
                    if (list.Count != imax)
                    {
                        imax = list.Count;
                        i = 0;
                    }
                    else ++i;
                }
            }
            mIsActive = state;
        }
    }
}
