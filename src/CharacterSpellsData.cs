/*
 * Data for one character spell: its type, text, effect value, name and icon.
 */
using UnityEngine;

public class CharacterSpellsData
{
	public CHARACTER_SPELLS_TYPE spellsType;
	public string spellsDescribe;
	public int spellsFunctionValue;
	public string spellsName;
	public string icon;
}
