/// <summary>
/// Unknow is -1 and CMCC starts at 1, so UNICOM is 2, TELECOM 3, and 0 names no member.
/// </summary>
public enum SIMType
{
	Unknow = -1,
	CMCC = 1,
	UNICOM,
	TELECOM
}
