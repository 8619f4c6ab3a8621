/// <summary>
/// A prize activity of activity/prizeActivity: the prize (gift) on offer and the URL of its button
/// image.
/// </summary>
public class PrizeActivityBaseData : IBaseDataObject
{
    public PrizeActivityBaseData()
    {
    }

    public int prize_id { get; set; }
    public string img { get; set; }
}
