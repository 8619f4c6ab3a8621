/*
 * Keeps how many of each character skin the player owns, keyed by theme id, plus the id worn now,
 * behind a lazily created shared Instance. hasCurrentTheme treats id 0 as owned and any other id
 * as owned only when its count is above zero. ToDict writes the counts under string keys, and
 * FillData first calls Init before parsing those keys back to ints, so a load replaces the state
 * rather than merging into it. The two lookup methods read LoadConfigMgr's theme table and fall
 * back to false or an empty string for an id it lacks.
 */
using System.Collections.Generic;

/// <summary>
/// Character skins ("themes") the player owns and the one worn now. Theme 0 is a character's own
/// look and is always owned. Saved with the profile (GameProfile.Serialize).
/// </summary>
public class CharacterThemeData
{
	static CharacterThemeData instance = null;

	public static CharacterThemeData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new CharacterThemeData();
			}
			return instance;
		}
	}

	public int currentThemeId = 0;

	// theme id -> count owned
	private Dictionary<int, int> mDicOwnThemes = new Dictionary<int, int>();

	public bool hasCurrentTheme(int themeId)
	{
		if (themeId == 0)
		{
			return true;
		}
		int count = 0;
		// TryGetValue leaves count at 0 for a missing id, so an unknown theme reads as not owned.
		mDicOwnThemes.TryGetValue(themeId, out count);
		return count > 0;
	}

	/// <summary>
	/// Counts add up rather than replace: adding 2 and then 3 of one theme holds 5.
	/// </summary>
	public void addCharacterThemeData(int themeId, int count)
	{
		if (mDicOwnThemes.ContainsKey(themeId))
		{
			mDicOwnThemes[themeId] += count;
		}
		else
		{
			mDicOwnThemes.Add(themeId, count);
		}
	}

	public bool isThemeIdMatchCharId(int themeId, int charId)
	{
		CharacterThemePropConfigData config = null;
		if (LoadConfigMgr.Instance.mCharacterThemeConfigData.TryGetValue(themeId, out config))
		{
			return config.characterId == charId;
		}
		return false;
	}

	public string getThemeNameByThemeId(int themeId)
	{
		CharacterThemePropConfigData config = null;
		if (LoadConfigMgr.Instance.mCharacterThemeConfigData.TryGetValue(themeId, out config))
		{
			return config.strPropName;
		}
		return string.Empty;
	}

	/// <summary>
	/// A new profile: no theme owned, the character's own look worn.
	/// </summary>
	public void Init()
	{
		currentThemeId = 0;
		mDicOwnThemes.Clear();
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> themes = new Dictionary<string, object>();
		foreach (KeyValuePair<int, int> kv in mDicOwnThemes)
		{
			themes.Add(kv.Key.ToString(), kv.Value);
		}
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("currentThemeId", currentThemeId);
		dict.Add("ownThemes", themes);
		return dict;
	}

	public void FillData(Dictionary<string, object> data)
	{
		Init();
		if (data.ContainsKey("currentThemeId"))
		{
			currentThemeId = JSONTools.ReadInt(data["currentThemeId"]);
		}
		Dictionary<string, object> themes = null;
		if (data.ContainsKey("ownThemes"))
		{
			themes = data["ownThemes"] as Dictionary<string, object>;
		}
		if (themes != null)
		{
			foreach (KeyValuePair<string, object> kv in themes)
			{
				// int.Parse throws on a key that is not an integer, and the indexer lets a later
				// duplicate key overwrite an earlier one.
				mDicOwnThemes[int.Parse(kv.Key)] = JSONTools.ReadInt(kv.Value);
			}
		}
	}
}
