/// <summary>
/// One row of the endless-score or drop board ("user/endlessRankByScore", "user/rankByDrop"): rank,
/// name, best score or drops collected, and the character and outfit it was made with.
/// </summary>
public class EndlessRankData : IBaseDataObject
{
    public int rank { get; set; }
    public string name { get; set; }
    public int score { get; set; }
    public int drops { get; set; }
    public string roleid { get; set; }
    public int themeid { get; set; }
}
