/// <summary>
/// One tip with its game type; nTipContent is a string despite its prefix.
/// </summary>
public class TipsConfigData
{
	public int nTipsID;
	public int nGameType;
	public string nTipContent;
}
