namespace EMTools.UI.Reward
{
    /// <summary>
    /// Reason codes of rewards, sent as their number.
    /// </summary>
    public enum Reasons_Id
    {
        LevelPassedForStars,
    }
}
