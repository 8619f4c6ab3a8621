/// <summary>
/// None is 0, and the four gift kinds follow at 1 through 4.
/// </summary>
public enum DalnoRexGiftType
{
	None,
	Freegift,
	Supergift,
	Luckysixgift,
	TempleRun2_25000C_25D
}
