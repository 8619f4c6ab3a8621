/// <summary>
/// A prize received with mail/recv.
/// </summary>
public class MailReward : IBaseDataObject
{
    public MailReward()
    {
    }

    public int prize_type { get; set; }
    public int prize_id { get; set; }
    public int prize_count { get; set; }
}
