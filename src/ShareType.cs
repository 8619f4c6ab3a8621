/// <summary>
/// ShareType_None is 0, and Pause, Result and Achievement take 1 to 3.
/// </summary>
public enum ShareType
{
	ShareType_None,
	ShareType_Pause,
	ShareType_Result,
	ShareType_Achievement
}
