/// <summary>
/// eUp 0, eDown 1, eLeft 2 and eRight 3, with no value for no direction.
/// </summary>
public enum TouchDirection
{
	eUp,
	eDown,
	eLeft,
	eRight
}
