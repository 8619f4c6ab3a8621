/// <summary>
/// Four gear slots take 0 to 3, and kGearSlotCount, at 4, equals that count.
/// </summary>
public enum GearSlotType
{
	kGearSlotSkin,
	kGearSlotHat,
	kGearSlotBelt,
	kGearSlotShoes,
	kGearSlotCount
}
