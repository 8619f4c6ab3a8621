/// <summary>
/// One row of the best-score board (RankingInfoNetwork): rank, nickname, score, avatar number and
/// the device it belongs to (udid).
/// </summary>
public class RankingInfoData : IBaseDataObject
{
    public int rank { get; set; }
    public string nickname { get; set; }
    public int score { get; set; }
    public int avatar { get; set; }
    public string udid { get; set; }
}
