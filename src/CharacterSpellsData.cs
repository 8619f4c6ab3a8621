using UnityEngine;

/// <summary>
/// Values are implicit from 0 in order, so inserting a member renumbers every member after it.
/// </summary>
public enum CHARACTER_SPELLS_TYPE
{
	NULL_SPELL,
	SPELL_COIN_PERCENT_ADD,
	SPELL_SCORE_PERCENT_ADD,
	SPELL_HP_LIMIT_ADD,
	SPELL_DROP_BUFF_TIME_ADD,
	SPELL_AUTO_DROP_SPRINT_ITEM,
	SPELL_DROP_POWERUP,
	SPELL_DROP_SPRINT_SQUARE,
	SPELL_BOX_RATE_ADD,
	SPELL_BLINK_MULTIPLE_ADD,
	SPELL_REBORN_TIME,
}

public class CharacterSpellsData
{
	public CHARACTER_SPELLS_TYPE spellsType;
	public string spellsDescribe;
	public int spellsFunctionValue;
	public string spellsName;
	public string icon;
}
