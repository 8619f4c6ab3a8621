/// <summary>
/// ERR_OK is an alias, so both names carry the same value 0.
/// </summary>
public enum DataResultCode
{
	DataResultCodeSuccess,
	ERR_OK = DataResultCodeSuccess
}
