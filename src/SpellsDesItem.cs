/*
 * Displays one skill row: the unlock level always, plus name, icon and description from the spell
 * config when an entry exists. The description replaces every '#' with the spell's function value;
 * for example, "+# coins" with 5 becomes "*+5 coins". A missing entry logs an error and leaves the
 * name, icon and description from earlier use.
 */
using UnityEngine;

public class SpellsDesItem : MonoBehaviour
{
	[SerializeField]
	private UILabel mSpellsName;

    public UILabel mOpenLevel;
    public UILabel mSpellsDes;

	[SerializeField]
	private UISprite mSpellIcon;

    public void openSpellsDesItems()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    public void CloseSpellsDesItems()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void UpdateSpellsDesItems(CHARACTER_SPELLS_TYPE spellsType, int openLevel)
    { 
        NGUITools.SetActive(this.gameObject, true);
        
        mOpenLevel.text = string.Empty + openLevel + "级开启";

        CharacterSpellsData spellsData = null;
        if (!LoadConfigMgr.Instance.mDicCharacterSpellsData.TryGetValue(spellsType, out spellsData))
        {
            Debug.LogError("character spell not find spellsType = " + spellsType);
            return;
        }
       
        mSpellsDes.text = "*" + spellsData.spellsDescribe.Replace("#", spellsData.spellsFunctionValue.ToString());
        mSpellsName.text = spellsData.spellsName;
        mSpellIcon.spriteName = spellsData.icon;
    }
}
