/// <summary>
/// Three lanes: Left is 0, Middle 1 and Right 2.
/// </summary>
public enum GameModeSubwayRoad
{
	Left,
	Middle,
	Right
}
