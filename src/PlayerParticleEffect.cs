/// <summary>
/// Values run from 0 in order; JumpBullt takes the implicit value after Quiz at 23.
/// </summary>
public enum PlayerParticleEffect
{
	DustLand,
	DustSlide,
	CoinMagnet,
	Boost,
	Shield,
	Activate,
	ObjectGrab,
	GetProp,
	CoinCollect,
	Crash_Prefab,
	Fat_Woman_On_Prefab,
	Level_Up_Prefab,
	Energe_Add_Prefab,
	Text_ahahah2_Prefab,
	Water_Drop_Prefab,
	SuperShoe_doing,
	Get_Star,
	Boost_Hit_obstacle,
	BoostRush,
	LongBounceRush,
	BoostEnd,
	GetBox,
	GetBox_LevelEnd,
	Quiz,
	JumpBullt
}
