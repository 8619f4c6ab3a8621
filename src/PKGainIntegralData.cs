/// <summary>
/// Today's PK points task ("pvp/pkinfo" reply, under "pk"): matches played (pk_num) of the matches
/// needed (total_count), the points it gives, and whether they were handed out (bHasGive).
/// </summary>
public class PKGainIntegralData : IBaseDataObject
{
    public int total_count { get; set; }
    public int pk_num { get; set; }
    public int points { get; set; }
    public bool bHasGive { get; set; }
}
