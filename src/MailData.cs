/// <summary>
/// A mail of mail/list: its prize and the seconds left before it expires.
/// </summary>
public class MailData : IBaseDataObject
{
    public MailData()
    {
    }

    public int id { get; set; }
    public string title { get; set; }
    public string content { get; set; }
    public int prize_type { get; set; }
    public int prize_id { get; set; }
    public int prize_count { get; set; }
    public int leave_time { get; set; }
}
