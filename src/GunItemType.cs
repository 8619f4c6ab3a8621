/// <summary>
/// Seven weapon kinds, Weapon_One at 0 through Weapon_UZI_Two at 6.
/// </summary>
public enum GunItemType
{
	Weapon_One,
	Weapon_Two,
	Weapon_AK47,
	Weapon_M60_One,
	Weapon_Net_One,
	Weapon_USAS12_One,
	Weapon_UZI_Two
}
