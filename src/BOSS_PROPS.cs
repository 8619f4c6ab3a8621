/// <summary>
/// Starts at 1, so Blood is 1 and MysteryBox is 4, and no member is 0.
/// </summary>
public enum BOSS_PROPS
{
	Blood = 1,
	Shield,
	Missile,
	MysteryBox
}
