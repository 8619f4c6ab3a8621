/*
 * Defines the sex values and the per-character row used for unlocking, starting and final stats,
 * art, spells and sort order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// nSex on CharacterInitData is an int, so these values need a cast to compare with it.
/// </summary>
public enum CHARACTER_SEX
{
	NULL_SEX = 0,
	MALE_SEX = 1,
	FEMALE_SEX = 2,
}

public class CharacterInitData
{
	public int nCharID;
	public string characterName;
	public int nMaxLeve;
	public int nUnLockCostTypeNum;
	public int nUnLock;
	public int[] nUnLockType;
	public int[] nUnLockCost;
	public int nInitWeapId;
	public int nInitCoinAdd;
	public int nInitScoreAdd;
	public int nInitHp;
	public int nFinalCoinAdd;
	public int nFinalScoreAdd;
	public int nFinalHp;
	public int nInitSprintAddRate;
	public int nPropertyNum;
	public int nHalfBodyAtlasIndex;
	public string strHalfBodySpriteName;
	public int nRankingHeadID;
	public string strLoadPath;
	public string strCharactersIntro;
	/// <summary>
	/// Maps each spell type to an int. It stays null until assigned.
	/// </summary>
	public Dictionary<CHARACTER_SPELLS_TYPE, int> nSpellsData;
	public int nSex;
	public int nNameBrandNum;
	public string[] mLimitedEndContent;
	public int[] nCharacterThemeList;
	public bool mIsShow;
	public string mGiftName;
	public int nSortID;
	public int nSound;
}
