/// <summary>
/// Same two members and values as NPCPlayerMoveDirection, namely 0 and 1.
/// </summary>
public enum NewEnemyMoveDirection
{
	SameAsPlayer,
	OppositeWithPlayer
}
