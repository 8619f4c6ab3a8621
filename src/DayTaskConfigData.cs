/// <summary>
/// One daily task row: description, required count, type and award ID.
/// </summary>
public class DayTaskConfigData
{
	public int nTaskID;
	public string strTaskDes;
	public int nTaskTimes;
	public int nTaskType;
	public int nAwardID;
}
