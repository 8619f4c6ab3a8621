/// <summary>
/// Starts at 1, and PrizeGoods_Max sits at 8 with four more kinds after it, taking 9 through 12.
/// </summary>
public enum PrizeGoodsType
{
	PrizeGoods_Item = 1,
	PrizeGoods_Prop,
	PrizeGoods_LevelUp_Prop,
	PrizeGoods_LimitCharacter_Prop,
	PrizeGoods_NameTag,
	PrizeGoods_Award,
	PrizeGoods_Character_Theme,
	PrizeGoods_Max,
	PrizeGoods_Card,
	PrizeGoods_Character,
	PrizeGoods_Level,
	PrizeGoods_Weapon
}
