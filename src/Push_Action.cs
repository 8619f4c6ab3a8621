/// <summary>
/// Actions are numbered from 1, GameStart 1 through Endless_End 11, so Push_Action_Max at 12 is one
/// past the last and 0 names no member.
/// </summary>
public enum Push_Action
{
	Push_Action_GameStart = 1,
	Push_Action_OpenShop,
	Push_Action_ClickEnergy,
	Push_Action_ClickDiamond,
	Push_Action_ClickGold,
	Push_Action_OpenCharacterSelect,
	Push_Action_OpenReward,
	Push_Action_OpenSkillUp,
	Push_Action_GameLevel_Lose,
	Push_Action_GameLevel_Win,
	Push_Action_Endless_End,
	Push_Action_Max
}
