/*
 * Holds one owned weapon's id and level, and turns them into and out of a string-keyed dictionary
 * under the keys "weaponId" and "weaponLeve".
 */
using System.Collections.Generic;

/// <summary>
/// An owned weapon and its level, the value of PlayerStats.dicOwnWeaponData (keyed by weaponId).
/// </summary>
public class CharacterOwnWeapData
{
	public int weaponId;
	public int weaponLeve;

	public CharacterOwnWeapData(int nWeaponId, int nWeaponLeve)
	{
		weaponId = nWeaponId;
		weaponLeve = nWeaponLeve;
	}

	/// <summary>
	/// A key missing from data leaves its field at 0.
	/// </summary>
	public CharacterOwnWeapData(Dictionary<string, object> data)
	{
		if (data.ContainsKey("weaponId"))
		{
			weaponId = JSONTools.ReadInt(data["weaponId"]);
		}
		if (data.ContainsKey("weaponLeve"))
		{
			weaponLeve = JSONTools.ReadInt(data["weaponLeve"]);
		}
	}

	/// <summary>
	/// Writes the same two keys that the dictionary constructor reads back.
	/// </summary>
	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("weaponId", weaponId);
		dict.Add("weaponLeve", weaponLeve);
		return dict;
	}
}
