/// <summary>
/// Twenty-two states are numbered from 0, eDLSatisticsState_EnergyBtn at 0 through
/// eDLSatisticsState_PKIntegralBtn at 21. DLSatisticsState_MAX takes 22, equal to that count, so it
/// works as a size for one slot per state; inserting any member before it shifts MAX and every
/// value after the insertion point.
/// </summary>
public enum DLSatisticsState
{
	eDLSatisticsState_EnergyBtn,
	eDLSatisticsState_CoinBtn,
	eDLSatisticsState_DiamondBtn,
	eDLSatisticsState_SignIn,
	eDLSatisticsState_Lottery,
	eDLSatisticsState_ReviveGift,
	eDLSatisticsState_PkBtn,
	eDLSatisticsState_EndlessBtn,
	eDLSatisticsState_LevelBtn,
	eDLSatisticsState_AwardBtn,
	eDLSatisticsState_ShopBtn,
	eDLSatisticsState_CharacterBtn,
	eDLSatisticsState_SkillBtn,
	eDLSatisticsState_NoticeBtn,
	eDLSatisticsState_MailBtn,
	eDLSatisticsState_SettingBtn,
	eDLSatisticsState_PK688CBtn,
	eDLSatisticsState_PK1588CBtn,
	eDLSatisticsState_PK10DBtn,
	eDLSatisticsState_PK25DBtn,
	eDLSatisticsState_PKFightBtn,
	eDLSatisticsState_PKIntegralBtn,
	DLSatisticsState_MAX
}
