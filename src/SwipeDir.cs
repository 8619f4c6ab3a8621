/// <summary>
/// Four directions take 0 to 3, with None placed last at 4 rather than at 0.
/// </summary>
public enum SwipeDir
{
	Up,
	Down,
	Left,
	Right,
	None
}
