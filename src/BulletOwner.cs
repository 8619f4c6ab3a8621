/// <summary>
/// Two values: Player is 0, the default, and Enemy is 1.
/// </summary>
public enum BulletOwner
{
	Player,
	Enemy
}
