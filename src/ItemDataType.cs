/// <summary>
/// The itemType column of the Item table beyond eItemType: 8, the number eItemType leaves unused,
/// marks a character sold as an item.
/// </summary>
public enum ItemDataType
{
	PELRIMEX_CHARACTOR = 8,
}
