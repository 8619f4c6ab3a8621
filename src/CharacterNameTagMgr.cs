using System.Collections.Generic;

/// <summary>
/// Name-tag exchange: a character that is not yet bought can be exchanged once the player holds
/// as many of its name tags as it asks for (ownNameBrandNum reaching nameBrandNum).
/// </summary>
public static class CharacterNameTagMgr
{
	/// <summary>
	/// Number of characters that can be exchanged now.
	/// </summary>
	public static int CurrentCanExchangeNum
	{
		get { return CanExchangeCharacterIdList.Count; }
	}

	/// <summary>
	/// Ids of the characters that can be exchanged now, in profile order. A new list on each read.
	/// </summary>
	public static List<int> CanExchangeCharacterIdList
	{
		get
		{
			List<int> list = new List<int>();
			foreach (CharacterStats charStats in GameProfile.SharedInstance.Characters)
			{
				if (CanExchange(charStats))
				{
					list.Add(charStats.characterId);
				}
			}
			return list;
		}
	}

	public static bool CanCurrentCharIdExchange(int charId)
	{
		return CanExchange(GameProfile.SharedInstance.GetActiveCharacterForID(charId));
	}

	static bool CanExchange(CharacterStats charStats)
	{
		return charStats != null && !charStats.unlocked && charStats.nameBrandNum > 0
			&& charStats.ownNameBrandNum >= charStats.nameBrandNum;
	}
}
