/// <summary>
/// Single member MysteryBox has value 0, which is also the enum's default value.
/// </summary>
public enum CelebrationRewardOrigin
{
	MysteryBox
}
