/// <summary>
/// nothing is 0, the default, and the four other members run 1 to 4.
/// </summary>
public enum ColliderType
{
	nothing,
	turnToRight,
	turnToLeft,
	jump,
	slide
}
