/// <summary>
/// One row of the PK points board ("user/rankByCredits", "user/worldRankByCredits"): rank, name,
/// face and points.
/// </summary>
public class PvpRankData : IBaseDataObject
{
    public int rank { get; set; }
    public string name { get; set; }
    public int icon { get; set; }
    public int credits { get; set; }
}
