using System.Collections.Generic;

/// <summary>
/// An owned stack of one prop type, the value of PlayerStats.dicOwnPropData (keyed by the same
/// type).
/// </summary>
public class PropOwnData
{
	public int propItemType;
	public int propCount;

	public PropOwnData()
	{
	}

	public PropOwnData(Dictionary<string, object> data)
	{
		if (data.ContainsKey("propItemType"))
		{
			propItemType = JSONTools.ReadInt(data["propItemType"]);
		}
		if (data.ContainsKey("propCount"))
		{
			propCount = JSONTools.ReadInt(data["propCount"]);
		}
	}

	public Dictionary<string, object> ToDict()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("propItemType", propItemType);
		dict.Add("propCount", propCount);
		return dict;
	}
}
