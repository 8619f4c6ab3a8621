/// <summary>
/// Three challenge kinds numbered 0 to 2: Daily, Weekly and GameCenter.
/// </summary>
public enum ChallengeType
{
	Daily,
	Weekly,
	GameCenter
}
