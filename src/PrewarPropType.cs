/// <summary>
/// Props start at 1001 with Mystery_Summon and run through Superman_Chests at 1010, and
/// PrewarPropType_Max is 1011.
/// </summary>
public enum PrewarPropType
{
	Mystery_Summon = 1001,
	More_Strong,
	Finish_Sprint,
	Start_Sprint,
	EndQuickness_Sprint,
	StartQuickness_Sprint,
	Super_Mystery_Summon,
	Super_More_Strong,
	Super_AttkHurt,
	Superman_Chests,
	PrewarPropType_Max
}
