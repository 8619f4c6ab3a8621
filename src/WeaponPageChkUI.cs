/*
 * Page toggle tied to a weapon id: it holds the id, shows or hides itself, and sets its UIToggle's
 * checked state.
 */
using UnityEngine;

public class WeaponPageChkUI : MonoBehaviour 
{
    public UIToggle mPageChk;

    private int mWeaponID = 0;
    public int WeaponID
    {
        get
        {
            return mWeaponID;
        }

        set
        {
            mWeaponID = value;
        }
    }

    public void OpenWeaponPageChkUI()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    public void CloseWeaponPageChkUI()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void SetChkValue(bool isChk)
    {
        mPageChk.value = isChk;
    }
}
