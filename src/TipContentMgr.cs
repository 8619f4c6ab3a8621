/// <summary>
/// Sprite names of the small tip icons: the currency icons, what appears on the track ahead, and
/// the gain kinds of the floating "+N" tips.
/// </summary>
public static class TipContentMgr
{
    /// <summary>
    /// The small currency icon: "11001" coins, "11002" diamonds; other items have none.
    /// </summary>
    public static string GetStringMinMoneyItem(eItemType itemType)
    {
        switch (itemType)
        {
            case eItemType.ItemType_Coin:
                return "11001";
            case eItemType.ItemType_Diamond:
                return "11002";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The warning shown when something comes on the track ahead; eAppearObject_Nor shows none.
    /// </summary>
    public static string GetStringAppearObject(eAppearObject appearObject)
    {
        switch (appearObject)
        {
            case eAppearObject.eAppearObject_Main:
                return "TipTrackMain";
            case eAppearObject.eAppearObject_Shoot:
                return "TipTrackShoot";
            case eAppearObject.eAppearObject_EnemyorBoss:
                return "TipTrackEnemy";
            case eAppearObject.eAppearObject_CatchEnemy:
                return "TipTrackCatchEnemy";
            case eAppearObject.eAppearObject_Tank:
                return "TipTrackTank";
            default:
                return string.Empty;
        }
    }

    public static string GetGainTypeSpriteName(eGainType gainType)
    {
        switch (gainType)
        {
            case eGainType.eGainType_Score:
                return "GainScore";
            case eGainType.eGainType_Phy:
                return "GainPhy";
            case eGainType.eGainType_Coin:
                return "GainCoin";
            default:
                return string.Empty;
        }
    }
}
