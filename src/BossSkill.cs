/// <summary>
/// Skills are numbered from 1, Lance 1 through Clamp 4, and 0 names no member.
/// </summary>
public enum BossSkill
{
	Lance = 1,
	Rattler,
	PoisonGas,
	Clamp
}
