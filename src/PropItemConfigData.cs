/// <summary>
/// Base prop row; derived prop classes use nPropID to build their DataLock keys.
/// </summary>
public class PropItemConfigData
{
	public int nPropID;
	public string strPropName;
	public string strPropDesc;
	public string strIcon;
}
