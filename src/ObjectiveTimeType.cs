/// <summary>
/// Three scopes from 0: PerRun, then OverTime 1 and LifeTime 2.
/// </summary>
public enum ObjectiveTimeType
{
	PerRun,
	OverTime,
	LifeTime
}
