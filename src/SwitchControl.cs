using System;
using UnityEngine;

/// <summary>
/// An on/off switch of the settings window: a tap on it flips it, shows mOnState or mOffState and
/// reports the new state to mCallbackUpdateSettingData. UpdateButtonUI only shows a state.
/// </summary>
public class SwitchControl : MonoBehaviour
{
    public GameObject mOnState;
    public GameObject mOffState;

    public Action<bool> mCallbackUpdateSettingData;

    private bool mIsOn;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnClickSwitch;
    }

    void OnClickSwitch(GameObject go)
    {
        UpdateButtonUI(!mIsOn);
        if (mCallbackUpdateSettingData != null)
        {
            mCallbackUpdateSettingData(mIsOn);
        }
    }

    public void UpdateButtonUI(bool isOn)
    {
        mIsOn = isOn;
        NGUITools.SetActive(mOnState, isOn);
        NGUITools.SetActive(mOffState, !isOn);
    }
}
