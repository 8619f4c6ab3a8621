/// <summary>
/// nEnemyPelriMex and nEnemyNums are null until assigned.
/// </summary>
public class TrackAppearEnemyData
{
	public int[] nEnemyPelriMex;
	public int[] nEnemyNums;
	public int nAppearInterval;
}
