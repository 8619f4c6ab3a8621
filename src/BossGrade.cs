/// <summary>
/// Grades start at 1, so BossGrade_SS is 1 and BossGrade_B is 5.
/// </summary>
public enum BossGrade
{
	BossGrade_SS = 1,
	BossGrade_S,
	BossGrade_AA,
	BossGrade_A,
	BossGrade_B
}
