/// <summary>
/// Three modes from 0: TempleRun, Subway 1 and Normal 2, so TempleRun is the default.
/// </summary>
public enum GameMode
{
	TempleRun,
	Subway,
	Normal
}
