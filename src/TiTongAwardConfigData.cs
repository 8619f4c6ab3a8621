/// <summary>
/// Award row giving a prop item ID with nMin and nMax bounds.
/// </summary>
public class TiTongAwardConfigData
{
	public int nTiTongAwardID;
	public int nPropTypeItemID;
	public int nMin;
	public int nMax;
}
