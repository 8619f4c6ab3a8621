/// <summary>
/// Lane positions with Left at 0, Middle at 1 and Right at 2.
/// </summary>
public enum NPCPlayerPosState
{
	Left,
	Middle,
	Right
}
