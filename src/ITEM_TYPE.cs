/// <summary>
/// Five item kinds from 0, COIN through CHARACTER at 4.
/// </summary>
public enum ITEM_TYPE
{
	COIN,
	DIAMOND,
	ENERGY,
	PET,
	CHARACTER
}
