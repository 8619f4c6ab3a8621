/// <summary>
/// The game's side of the DS tracking SDK: statistics flows and the reason codes of currency and
/// item changes.
/// </summary>
public static class DsTrack
{
    /// <summary>
    /// Reason codes of currency and item changes, sent as their number. The same enum is named
    /// eStatisticsSDK at the top level (see eStatisticsSDK.cs).
    /// </summary>
    public enum eStatisticsSDK
    {
        others,
        Buy_MiniGift,
        Buy_Package_Prize,
        Character,
        ClearanceGetAward,
        ConsumeEnergy,
        D_Daytask,
        FubenStartConsumeEnergy,
        PropUpdate,
        SDK_Statistics_PELRIMEXGameOverAchievementUIMgr_OnClickStartAgain,
        T_DayAwardGet,
        T_Daytask,
        UseDiamondConsumeOneKeyPassLevel,
        eEndless,
        eEndlessPvp,
        ePassLevelAward,
        ePassLevelByPayConsume,
        eSSDK_SpendMoney_DSGoods,
        statePlayCost,
    }

    /// <summary>
    /// One statistics event: "method" names it, the other entries are its fields.
    /// </summary>
    public static void mutableFlowNew(HashtableHelp ht)
    {
        AnalyticsNative.LogFlow("DsTrack", ht);
    }

    /// <summary>
    /// The reason text of a currency or item change: the code's number.
    /// </summary>
    public static string GetMoneySDKText(eStatisticsSDK type)
    {
        return ((int)type).ToString();
    }

    /// <summary>
    /// Where an item went: flow type, item id, count, item kind, reason code, extra, currency.
    /// </summary>
    public static void ItemFlow(string flowType, string itemId, string itemNum, string itemType, string reason, string extra, string moneyType)
    {
        AnalyticsNative.LogEvent("DsTrack", "ItemFlow " + flowType + " item=" + itemId + " num=" + itemNum + " type=" + itemType + " reason=" + reason + " extra=" + extra + " money=" + moneyType);
    }
}
