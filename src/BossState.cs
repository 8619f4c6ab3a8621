/// <summary>
/// Boss states from 0: Nor, then Start_Run 1, Running 2 and Dead 3.
/// </summary>
public enum BossState
{
	Nor,
	Start_Run,
	Running,
	Dead
}
