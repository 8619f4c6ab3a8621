/// <summary>
/// Starts at 1, GameType_Fast aliases GameType_FastSpeed at 2, and GameType_Diff is 3.
/// </summary>
public enum GameType
{
	GameType_Nomal = 1,
	GameType_FastSpeed,
	GameType_Diff,
	GameType_Fast = GameType_FastSpeed
}
