/// <summary>
/// One daily award row linking a description to an award ID.
/// </summary>
public class DayAwardData
{
	public int nDayAwardID;
	public string strDayAwardDes;
	public int nAwardID;
}
