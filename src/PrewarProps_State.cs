/// <summary>
/// EndLess is 1, Boss 2 and All 3, so 0 names no member.
/// </summary>
public enum PrewarProps_State
{
	PrewarProps_State_EndLess = 1,
	PrewarProps_State_Boss,
	PrewarProps_State_All
}
