/*
 * Experience needed for one PVP level.
 */
using UnityEngine;

public class PVPLevel
{
	public int iLevel;
	public int expNeed;
}
