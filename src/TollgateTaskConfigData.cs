/// <summary>
/// Task text and award ID for one task of a given level.
/// </summary>
public class TollgateTaskConfigData
{
	public int nTollgateTaskID;
	public int nLevelID;
	public string strTollgateTaskDes;
	public int nAwardID;
}
