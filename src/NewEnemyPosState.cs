/// <summary>
/// Left 0, Middle 1 and Right 2, matching NPCPlayerPosState value for value.
/// </summary>
public enum NewEnemyPosState
{
	Left,
	Middle,
	Right
}
