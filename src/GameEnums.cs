/// <summary>
/// Declares the game's named integer constants as plain int-backed enums with no methods or shared
/// state. Several enums reuse a value under a second name, skip values, start at 1, or end in a Max
/// entry. So casting an int to one of them, calling ToString, or relying on default(T) (always 0)
/// needs checking against the listed values.
/// </summary>
public enum eAchieveState
{
    eAchieveState_UnFinsh = 0,
    eAchieveState_Finsh = 1,
}

public enum eAchievementType
{
    eAchievementType_Nor = 0,
    /// <summary>
    /// Members 1 to 5 share values with the first five of eDayTaskType (score, coin, distance, tear
    /// card, gem box). From 6 on the lists diverge: 6 is CharacterCount here but SingGameUseProp
    /// there.
    /// </summary>
    eAchievementType_SingGameScoreCount = 1,
    eAchievementType_SingGameCoinCount = 2,
    eAchievementType_SingGameDistanceCount = 3,
    eAchievementType_SingGameTearCard = 4,
    eAchievementType_SingGameGemBox = 5,
    eAchievementType_CharacterCount = 6,
    eAchievementType_PvPCount = 7,
    eAchievementType_NomalPlayGameCount = 8,
    eAchievementType_UsePropCount = 9,
    eAchievementType_GetCoinCount = 10,
    eAchievementType_GetScoreCount = 11,
    eAchievementType_GetDistanceCount = 12,
    eAchievementType_GetTearCard = 13,
    eAchievementType_GetGameGemBox = 14,
    eAchievementType_PlayFubenGameCount = 15,
    eAchievementType_SingGameAnswerQuestion = 16,
    eAchievementType_GameAnswerQuestion = 17,
    eAchievementType_GameLevelStarCount = 18,
    eAchievementType_PlayBossGameCount = 19,
    eAchievementType_OneRoundJumpFromBullCount = 20,
    eAchievementType_JumpFromBullCount = 21,
}

public enum eAppearObject
{
    eAppearObject_Nor = 0,
    eAppearObject_Main = 1,
    eAppearObject_Shoot = 2,
    eAppearObject_EnemyorBoss = 3,
    eAppearObject_CatchEnemy = 4,
    eAppearObject_Tank = 5,
    /// <summary>
    /// Its value 6 equals the number of members before it, 0 through 5.
    /// </summary>
    eAppearObject_Max = 6,
}

public enum eAssetType
{
    eAssetType_Guns = 0,
    eAssetType_GunsUI = 1,
    eAssetType_Character = 2,
    eAssetType_Character_UI = 3,
    eAssetType_Atlas = 4,
}

public enum eChangeTrackState
{
    eChangeTrackState_NorTrigger = 0,
    eChangeTrackState_Trigger = 1,
}

public enum eCranshEnemyPosState
{
    /// <summary>
    /// Nor and Left both equal 0, so default(eCranshEnemyPosState) matches either name, and
    /// ToString on 0 may return either. Max 3 still equals the three distinct values 0, 1 and 2.
    /// </summary>
    Nor = 0,
    Left = 0,
    Right = 1,
    Jump = 2,
    Max = 3,
}

public enum eCrashEnemyState
{
    wait = 0,
    startDo = 1,
    DoCalculatePos = 2,
    outScreen = 3,
    outScene = 4,
    /// <summary>
    /// Null aliases wait, so both names equal 0 and equal the enum's default value.
    /// </summary>
    Null = wait,
}

public enum eCrashEnemyType
{
    site = 0,
    randDir = 1,
    straightLine = 2,
    max = 3,
}

public enum eCullPanelUIState
{
    eCullPanelUIState_Show = 0,
    eCullPanelUIState_Wait = 1,
    eCullPanelUIState_Out = 2,
}

public enum eDayTaskBtnState
{
    /// <summary>
    /// These three names reappear in eTollgateTaskState with different values. Claimed is 0 here
    /// but 3 there, and FinishClaimed is 2 here but 1 there, so casting between the two enums
    /// changes meaning.
    /// </summary>
    eDayTaskBtnState_Claimed = 0,
    eDayTaskBtnState_NotClaimed = 1,
    eDayTaskBtnState_FinishClaimed = 2,
}

public enum eDayTaskState
{
    eDayTaskState_UnFinsh = 0,
    eDayTaskState_Finsh = 1,
}

public enum eDayTaskType
{
    /// <summary>
    /// Numbering starts at 1, so default(eDayTaskType), which is 0, matches no member. The same
    /// holds for eDistanceRateState, eEnlessTrackType, eFuctionAction, eOpenActionState,
    /// ePlayGameMode, eSkillEffect and eTollgateTaskState.
    /// </summary>
    eDayTaskType_SingGameScore = 1,
    eDayTaskType_SingGameCoin = 2,
    eDayTaskType_SingGameDistance = 3,
    eDayTaskType_SingTearCard = 4,
    eDayTaskType_SingGameGemBox = 5,
    eDayTaskType_SingGameUseProp = 6,
    eDayTaskType_PlayNomalGame = 7,
    eDayTaskType_GameUseProp = 8,
    eDayTaskType_GameCoin = 9,
    eDayTaskType_GameScore = 10,
    eDayTaskType_GameDistance = 11,
    eDayTaskType_GameTearCard = 12,
    eDayTaskType_SingGameAnswerQuestion = 13,
    eDayTaskType_GameAnswerQuestion = 14,
    eDayTaskType_PlayFubenGame = 15,
    eDayTaskType_OneRoundJumpFromBull = 16,
    eDayTaskType_JumpFromBull = 17,
}

public enum eDeathEnenyState
{
    eDeathEnenyState_TearCard = 0,
    eDeathEnenyState_Drag = 1,
    eDeathEnenyState_PullUp = 2,
    eDeathEnenyState_Max = 3,
}

public enum eDistanceRateState
{
    eDistanceRateState_Score = 1,
    eDistanceRateState_Hp = 2,
    eDistanceRateState_EndlessSpeed = 3,
    eDistanceRateState_RankPercent = 4,
}

public enum eDropItemType
{
    /// <summary>
    /// Coin is 0 here, but ItemType_Coin is 1 in eItemType. Casting Coin to eItemType therefore
    /// gives ItemType_Nor, and Diamond (1) gives ItemType_Coin. Max 3 counts the three members
    /// before it.
    /// </summary>
    eDropItemType_Coin = 0,
    eDropItemType_Diamond = 1,
    eDropItemType_RealyMoney = 2,
    eDropItemType_Max = 3,
}

public enum eEnlessTrackType
{
    eEnlessTrackType_Hangzhou = 1,
    eEnlessTrackType_WuZhen = 2,
    eEnlessTrackType_HanGuo = 3,
}

public enum eFatWomanState
{
    eFatWomanState_Nor = 0,
    eFatWomanState_Wait = 1,
    eFatWomanState_BearUp = 2,
    eFatWomanState_BearDown = 3,
}

public enum eFingerDirection
{
    /// <summary>
    /// Up is 2 here but 0 in eFingerTipState, so values of the two finger enums are not
    /// interchangeable.
    /// </summary>
    eFingerDirection_Down = 0,
    eFingerDirection_Right = 1,
    eFingerDirection_Up = 2,
    eFingerDirection_Left = 3,
}

public enum eFingerTipState
{
    /// <summary>
    /// Values 0 to 7 step through eight direction names in order around the compass, starting at
    /// Up. TearUpMove (8) and TearDownMove (9) fall outside that ring, and eFingerTipState_Top
    /// aliases Up as 0.
    /// </summary>
    eFingerTipState_Up = 0,
    eFingerTipState_RightUp = 1,
    eFingerTipState_Right = 2,
    eFingerTipState_RightBottom = 3,
    eFingerTipState_Bottom = 4,
    eFingerTipState_LeftBottom = 5,
    eFingerTipState_Left = 6,
    eFingerTipState_LeftUp = 7,
    TearUpMove = 8,
    TearDownMove = 9,
    eFingerTipState_Top = eFingerTipState_Up,
}

public enum eFubenType
{
    eFubenType_Nor = 0,
    eFubenType_MainCity = 1,
    eFubenType_Lin = 2,
    eFubenType_GuangChang = 3,
    eFubenType_ShuiMian = 4,
    eFubenType_ShiQiao = 5,
}

public enum eFuctionAction
{
    /// <summary>
    /// Max is 8 while the members run from 1 to 7. It is one past the last value, not the member
    /// count, which is 7.
    /// </summary>
    eFuctionAction_Endless = 1,
    eFuctionAction_Nv = 2,
    eFuctionAction_Pk = 3,
    eFuctionAction_Boss = 4,
    eFuctionAction_Lottery = 5,
    eFuctionAction_EntityLottery = 6,
    eFuctionAction_PkIntergralLottery = 7,
    eFuctionAction_Max = 8,
}

public enum eGainType
{
    eGainType_Score = 0,
    eGainType_Phy = 1,
    eGainType_Coin = 2,
}

public enum eGameLeveState
{
    eGameLeveState_NoCalculate = 0,
    eGameLeveState_LoseCoordinateEnd = 1,
    eGameLeveState_Win = 2,
    eGameLeveState_WinCoordinate = 3,
    eGameLeveState_WinQTE = 4,
    eGameLeveState_WinTriggerQTE = 5,
    eGameLeveState_WinEnd = 6,
    eGameLeveState_WareEndY = 7,
    eGameLeveState_WareEnd04 = 8,
}

public enum eGameScoreState
{
    eGameScoreState_AddHp = 0,
    eGameScoreState_SubHp = 1,
    eGameScoreState_AddScore = 2,
    /// <summary>
    /// AddSubScore aliases AddHp, so it equals 0 and is not a fourth distinct value; ToString on 0
    /// may return either name.
    /// </summary>
    eGameScoreState_AddSubScore = eGameScoreState_AddHp,
}

public enum eGuideCircleState
{
    eGuideCircleState_Boss = 0,
    eGuideCircleState_PlayBoss = 1,
    eGuideCircleState_PlayPk = 2,
    eGuideCircleState_CheckPkFight = 3,
    eGuideCircleState_PkGotoLottery = 4,
    eGuideCircleState_Lottery = 5,
    /// <summary>
    /// From CoinLottery on, members come in triples of a base state followed by its One and More
    /// variants: coin 6 to 8, diamond 9 to 11, integral 12 to 14, and Enitiy 15 to 17.
    /// </summary>
    eGuideCircleState_CoinLottery = 6,
    eGuideCircleState_OneCoinLottery = 7,
    eGuideCircleState_MoreCoinLottery = 8,
    eGuideCircleState_DiamondLottery = 9,
    eGuideCircleState_OneDiamondLottery = 10,
    eGuideCircleState_MoreDiamondLottery = 11,
    eGuideCircleState_IntegralLottery = 12,
    eGuideCircleState_OneIntegralLottery = 13,
    eGuideCircleState_MoreIntegralLottery = 14,
    eGuideCircleState_EnitiyLottery = 15,
    eGuideCircleState_OneEnitiyLottery = 16,
    eGuideCircleState_MoreEnitiyLottery = 17,
}

public enum ePELRIMEXShopDataState
{
    ePELRIMEXShopMainUIState_Nor = 0,
    ePELRIMEXShopMainUIState_Prop = 1,
    ePELRIMEXShopMainUIState_Phy = 2,
    ePELRIMEXShopMainUIState_Coin = 3,
    ePELRIMEXShopMainUIState_Diamond = 4,
    ePELRIMEXShopMainUIState_SuperGift = 5,
    SHOP_LEVLE_UP_PLAYER_BUY_COIN = 6,
    SHOP_LEVLE_UP_PLAYER_BUY_DIAMOND = 7,
}

public enum eItemType
{
    ItemType_Nor = 0,
    ItemType_Coin = 1,
    ItemType_Diamond = 2,
    ItemType_RealMoney = 3,
    ItemType_Prop = 4,
    ItemType_Energy = 5,
    /// <summary>
    /// Resurgence (7) is declared before Package (6), and no member uses 8. Declaration order
    /// therefore differs from value order, and casting 8 yields an unnamed value.
    /// </summary>
    ItemType_Resurgence = 7,
    ItemType_Package = 6,
    ItemType_Award = 9,
    ItemType_BaseItem = 10,
    ItemType_LevelUpProp = 11,
    /// <summary>
    /// These four aliases reuse Coin (1) and Diamond (2). Enum.GetValues returns one entry per
    /// name, so 1 and 2 each appear three times in its result.
    /// </summary>
    eItemType_Gold = ItemType_Coin,
    eItemType_Diamond = ItemType_Diamond,
    PropType_Coin = ItemType_Coin,
    PropType_Diamond = ItemType_Diamond,
}

public enum eLoadDialog
{
    /// <summary>
    /// Values run without gaps from 0 to 65, so the 66 members map one to one onto those integers,
    /// and no Max sentinel follows.
    /// </summary>
    eLoadDialog_WndMainMgr = 0,
    eLoadDialog_WndCharacterSelectMgr = 1,
    eLoadDialog_WndReurrectGameMgr = 2,
    eLoadDialog_WndCharactHudMgr = 3,
    eLoadDialog_WndStoreUIMgr = 4,
    eLoadDialog_WndSettlementUIMgr = 5,
    eLoadDialog_WndIngameMgr = 6,
    eLoadDialog_WndCommonDialog = 7,
    eLoadDialog_WndResurrectUIMgr = 8,
    eLoadDialog_WndPlayerBagUIMgr = 9,
    eLoadDialog_WndAchieveUIMgr = 10,
    eLoadDialog_WndPropUIMgr = 11,
    eLoadDialog_WndDayAwardMgr = 12,
    eLoadDialog_WndDayTaskMgr = 13,
    eLoadDialog_WndShop = 14,
    eLoadDialog_WndNickNameUIMgr = 15,
    eLoadDialog_WorldMapUIMgr = 16,
    eLoadDialog_GainAttributeTipMgr = 17,
    eLoadDialog_WndGoodyBagMgr = 18,
    eLoadDialog_LevelResultUIMgr = 19,
    eLoadDialog_WndRewardDialog = 20,
    eLoadDialog_WndPELRIMEXShopDialog = 21,
    eLoadDialog_LotteryPanelUI = 22,
    eLoadDialog_LotteryRewardPanelUI = 23,
    eLoadDialog_BackGroundPanelUI = 24,
    eLoadDialog_PkPanelUI = 25,
    eLoadDialog_ShareUI = 26,
    eLoadDialog_LuckDrawUI = 27,
    eLoadDialog_CatchedMysteryBoxWindow = 28,
    eLoadDialog_PELRIMEXSettingMgr = 29,
    eLoadDialog_PELRIMEXFingerTipMgr = 30,
    eLoadDialog_PELRIMEXPrewarPropsMgr = 31,
    eLoadDialog_AnnouncementImageWindow = 32,
    eLoadDialog_AnnouncementTextWindow = 33,
    eLoadDialog_PELRIMEXUpgradePanelMgr = 34,
    eLoadDialog_PELRIMEXGameOverAchievementUIMgr = 35,
    eLoadDialog_PELRIMEXCullPanelMgr = 36,
    eLoadDialog_PELRIMEXSignInMgr = 37,
    eLoadDialog_CharacterLevelUpPropItemInfoPanel = 38,
    eLoadDialog_LimitCharacterOutOfDataInfoPanel = 39,
    eLoadDialog_SuperWelfarePanel = 40,
    eLoadDialog_CharacterGiftPanel = 41,
    eLoadDialog_CustomService = 42,
    eLoadDialog_CDKey = 43,
    eLoadDialog_PELRIMEXNewbieGuideMgr = 44,
    eLoadDialog_PELRIMEXHandClick = 45,
    eLoadDialog_EmailUI = 46,
    eLoadDialog_EndlessRank = 47,
    eLoadDialog_SkillBtnMgr = 48,
    eLoadDialog_BossGamingUIMgr = 49,
    eLoadDialog_BossResultUIMgr = 50,
    eLoadDialog_PELRIMEXChallengeChooseMgr = 51,
    eLoadDialog_TearCardDailyPrizeMgr = 52,
    eLoadDialog_NewSuperWelfarePanel = 53,
    eLoadDialog_CharacterInfo = 54,
    eLoadDialog_GuideCommonDilogMgr = 55,
    eLoadDialog_ImageCommonDialog = 56,
    eLoadDialog_WndLevelMapMgr = 57,
    eLoadDialog_WndMemberAncientItemUIMgr = 58,
    eLoadDialog_WndMemberDressUpUIMgr = 59,
    eLoadDialog_WndRoleNickNameEditUIMgr = 60,
    eLoadDialog_WndSocialActionUIMgr = 61,
    eLoadDialog_WndFlyTextUIMgr = 62,
    eLoadDialog_WndTipUIMgr = 63,
    eLoadDialog_WndSkipPropMgr = 64,
    eLoadDialog_WndNewbieGuildMgr = 65,
}

public enum eMoveForPlayer
{
    eMoveForPlayer_Nor = 0,
    eMoveForPlayer_Same = 1,
    eMoveForPlayer_Reverse = 2,
}

public enum eNewBulletState
{
    eNewBulletState_StraightLine = 0,
    eNewBulletState_Parabolic = 1,
    eNewBulletState_Fire = 2,
}

public enum eNewEnemyModelState
{
    /// <summary>
    /// min (-1) and max (1) sit directly below and above the single member Monkey (0).
    /// </summary>
    min = -1,
    Monkey = 0,
    max = 1,
}

public enum eNpcType
{
    eNpcType_Npc01 = 0,
    eNpcType_Npc02 = 1,
    eNpcType_Npc03 = 2,
}

public enum eNumState
{
    eNumState_Score = 0,
    eNumState_Distance = 1,
    eNumState_Coin = 2,
    eNumState_Gain = 3,
}

public enum eOpenActionState
{
    eOpenActionState_FristPassLevel = 1,
}

public enum ePlayGameMode
{
    ePlayGameMode_Endless = 1,
    ePlayGameMode_Fuben = 2,
    ePlayGameMode_PvP = 3,
    ePlayGameMode_Boss = 4,
    /// <summary>
    /// PVP aliases PvP, so both names equal 3.
    /// </summary>
    ePlayGameMode_PVP = ePlayGameMode_PvP,
}

public enum ePlayerGunState
{
    nomalWeapon = 0,
    catchWeapon = 1,
    justImpactWeapon = 2,
}

public enum ePropFuctionType
{
    ePropFuctionType_AddProp = 0,
    ePropFuctionType_Vacuum = 1,
    ePropFuctionType_AddEnargy = 2,
    ePropFuctionType_Boost = 3,
    ePropFuctionType_RunningShoes = 4,
    ePropFuctionType_Shield = 5,
    ePropFuctionType_AddScoreProp = 6,
    ePropFuctionType_GoldScore = 7,
    /// <summary>
    /// Max 8 equals the number of members before it, 0 through 7.
    /// </summary>
    ePropFuctionType_Max = 8,
}

public enum ePropertyState
{
    ePropertyState_nor = 0,
    /// <summary>
    /// Apart from nor at 0, values fall in two bands, 11 to 14 and 21 to 23. An int such as 15 or
    /// 20 matches no name.
    /// </summary>
    ePropertyState_hp = 11,
    ePropertyState_coin = 12,
    ePropertyState_score = 13,
    ePropertyState_sprintAddRate = 14,
    ePropertyState_attkSpeed = 21,
    ePropertyState_attk = 22,
    ePropertyState_scoreAdd = 23,
}

public enum eRoadblockAinmationState
{
    /// <summary>
    /// Nor is -1, so default(eRoadblockAinmationState) is Site (0), not Nor.
    /// </summary>
    eRoadblockAinmationState_Nor = -1,
    eRoadblockAinmationState_Site = 0,
    eRoadblockAinmationState_Distance = 1,
    eRoadblockAinmationState_Collision = 2,
}

public enum eSaveRoadState
{
    /// <summary>
    /// Nor, None and nothing all equal -1, while default(eSaveRoadState) is Road (0). Max 5 counts
    /// Road through SpecialPrefab.
    /// </summary>
    eSaveRoadState_Nor = -1,
    eSaveRoadState_Road = 0,
    eSaveRoadState_Coin = 1,
    eSaveRoadState_Obstacle = 2,
    eSaveRoadState_Prop = 3,
    eSaveRoadState_SpecialPrefab = 4,
    eSaveRoadState_Max = 5,
    eSaveRoadState_None = eSaveRoadState_Nor,
    eSaveRoadState_nothing = eSaveRoadState_Nor,
}

public enum eSelectPageState
{
    eSelectPageState_Select = 0,
    eSelectPageState_NoSelectBuy = 1,
    eSelectPageState_NoSelectNoBuy = 2,
}

public enum eSkillEffect
{
    eSkillEffect_Shield = 1,
    eSkillEffect_AddHp = 2,
    eSkillEffect_Sprint = 3,
    eSkillEffect_ClearObstacle = 4,
}

public enum eSpecialTip
{
    eSpecialTip_Eney = 0,
    eSpecialTip_StartSprint = 1,
    eSpecialTip_EndSprint = 2,
    StartQuickness_Sprint = 3,
    EndQuickness_Sprint = 4,
    eSpecialTip_Combo = 5,
}

public enum eStartRunningManAnination
{
    eStartRunningManAnination_Nor = 0,
    eStartRunningManAnination_Climb = 1,
    eStartRunningManAnination_Left = 2,
    eStartRunningManAnination_Right = 3,
    eStartRunningManAnination_Up = 4,
    /// <summary>
    /// Max (5) sits mid-list and is followed by members 6 to 10. A range bounded by Max leaves out
    /// Scrammble through End.
    /// </summary>
    eStartRunningManAnination_Max = 5,
    eStartRunningManAnination_Scrammble = 6,
    eStartRunningManAnination_Worry = 7,
    eStartRunningManAnination_Fear = 8,
    eStartRunningManAnination_Disgust = 9,
    eStartRunningManAnination_End = 10,
}

public enum eThrowObj
{
    eThrowObj_bingxiang = 0,
    eThrowObj_dianshiji = 1,
    eThrowObj_xiangjiao = 2,
    eThrowObj_xigua = 3,
}

public enum eThrowSite
{
    eThrowSite_Left = 0,
    eThrowSite_Right = 1,
}

public enum eTollgateTaskState
{
    eTollgateTaskState_FinishClaimed = 1,
    eTollgateTaskState_NotClaimed = 2,
    eTollgateTaskState_Claimed = 3,
}

public enum eUpFadeOutState
{
    eUpFadeOutState_Nor = 0,
    eUpFadeOutState_Up = 1,
    eUpFadeOutState_FadeOut = 2,
}

public enum eVerifyEnum
{
    eVerifyEnum_Distance = 0,
    eVerifyEnum_Coin = 1,
    eVerifyEnum_Combo = 2,
    eVerifyEnum_StarScore = 3,
    eVerifyEnum_OtherScore = 4,
    eVerifyEnum_ScoreAddition = 5,
    eVerifyEnum_LevelHpScore = 6,
    /// <summary>
    /// Max 7 equals the count of members before it, as Max 3 does in eWndMainUICircleTip.
    /// </summary>
    eVerifyEnum_Max = 7,
}

public enum eWndMainUICircleTip
{
    eWndMainUICircleTip_Boss = 0,
    eWndMainUICircleTip_Lottery = 1,
    eWndMainUICircleTip_EntityLottery = 2,
    eWndMainUICircleTip_Max = 3,
}
