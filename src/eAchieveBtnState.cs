/// <summary>
/// eAchieveBtnState_Claimed is 0, the default, then NotClaimed is 1 and FinishClaimed is 2.
/// </summary>
public enum eAchieveBtnState
{
	eAchieveBtnState_Claimed,
	eAchieveBtnState_NotClaimed,
	eAchieveBtnState_FinishClaimed
}
