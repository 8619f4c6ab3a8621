/// <summary>
/// Reward sources are numbered 1 to 4, so 0 matches no member.
/// </summary>
public enum GetRewardType
{
	eGetRewardType_DayTask = 1,
	eGetRewardType_Achievement,
	eGetRewardType_TollgateTask,
	eGetRewardType_SuperGift
}
