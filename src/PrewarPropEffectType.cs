/// <summary>
/// Effect kinds are numbered from 1, BeginSprint 1 through Boss_AttkHurt 26, so 0 names no member
/// and PrewarPropEffectType_Max, at 27, sits one past the last. Each _0, _1, _2 triple runs in
/// order, for example ScoreAdd_0 to ScoreAdd_2 at 4 to 6.
/// </summary>
public enum PrewarPropEffectType
{
	BeginSprint = 1,
	EndSprint,
	IntensifyHp,
	ScoreAdd_0,
	ScoreAdd_1,
	ScoreAdd_2,
	ReduceHurt_0,
	ReduceHurt_1,
	ReduceHurt_2,
	CoinAdd_0,
	CoinAdd_1,
	CoinAdd_2,
	StartQuicknessSprint,
	EndQuicknessSprint,
	MysteriousBlessings,
	Super_ScoreAdd_0,
	Super_ScoreAdd_1,
	Super_ScoreAdd_2,
	Super_ReduceHurt_0,
	Super_ReduceHurt_1,
	Super_ReduceHurt_2,
	Super_AttkHurt_0,
	Super_AttkHurt_1,
	Super_AttkHurt_2,
	Boss_IntensifyHp,
	Boss_AttkHurt,
	PrewarPropEffectType_Max
}
