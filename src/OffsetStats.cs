/// <summary>
/// Complete is 0, then Left 1, Right 2 and Middle 3, so Middle comes last.
/// </summary>
public enum OffsetStats
{
	Complete,
	Left,
	Right,
	Middle
}
