/*
 * Data row for one weapon: attack timing and count, load path and bullet pool index.
 */
using UnityEngine;

public class CatchWeaponData
{
	public int nWeaponID;
	public string strWeaponName;
	public int nAttkInterval;
	public int nAttkTimes;
	public string strPathName;
	public int nBulletIndex;	// it's bulletPool's Index
}
