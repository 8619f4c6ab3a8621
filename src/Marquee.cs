/// <summary>
/// One ticker entry. Entries that fail to convert are dropped from the list.
/// </summary>
public class Marquee
{
	public Marquee()
	{}

	/// <summary>
	/// PlayerId
	/// </summary>
	/// <value>The uid.</value>
	public string uid
	{
		get;
		set;
	}

	public string nickname
	{
		get;
		set;
	}
	
	/// <summary>
	/// 奖品Id
	/// </summary>
	/// <value>The award_id.</value>
	public int award_id
	{
		get;
		set;
	}

	public int begin_time
	{
		get;
		set;
	}
}
