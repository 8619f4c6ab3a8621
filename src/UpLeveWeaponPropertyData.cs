/*
 * Weapon upgrade step: property states and values, item costs, and attack speed, attack and score
 * bonuses.
 */
using UnityEngine;

public class UpLeveWeaponPropertyData
{
	public int nLeve;
	public int nTargetLeve;
	public int nPromoteNum;
	public int[] nUpPorpertyStates;
	public int[] nUpPropertyValues;
	public int nCostTotleItemNum;
	public int[] nItems;
	public int[] nCostItemNums;
	public int nAttkSpeedAdd;
	public int nAttkAdd;
	public int nScoreAdd;
}
