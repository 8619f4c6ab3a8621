/*
 * Exposes serialized labels for character and weapon figures, hides its own GameObject on close,
 * and looks up the weapon init config for the character's weaponId through LoadConfigMgr.
 */
using UnityEngine;

public class CharPropertyUI : MonoBehaviour
{
    public UILabel mCharScoreLabel;
    public UILabel mCharHpLabel;
    public UILabel mCharSkillLabel;
    public UILabel mWeaponScoreLabel;
    public UILabel mWeaponSkillLabel;

    public void OpenCharProperty(CharacterStats charState)
    {
    }

    public void CloseCharProperty()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void UpdataCharData(CharacterStats charState)
    {

    }

    public void UpdataWeaponData(CharacterStats charState)
    {
        WeaponInitData weaponData = null;
        if (LoadConfigMgr.Instance.mDicWeaponInitData.TryGetValue(charState.weaponId, out weaponData))
        {
           
        }
    }

}
