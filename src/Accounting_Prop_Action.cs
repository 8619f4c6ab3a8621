/// <summary>
/// Lists actions numbered from 0, All, through Revive at 14.
/// </summary>
public enum Accounting_Prop_Action
{
	All,
	Top,
	Character,
	Theme,
	Skill,
	Prewar,
	Pk,
	Lottery,
	Shop,
	Package,
	StartGame,
	GameingBuyProp,
	LevelUpCost,
	OneKeyMaxLevel,
	Revive,
}
