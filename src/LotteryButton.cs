/// <summary>
/// 抽奖按钮
/// </summary>
public class LotteryButton
{
	/// <summary>
	/// 抽奖池id
	/// </summary>
	public int id
	{
		// Built from the button1 to button4 arrays of the select reply.
		get;
		set;
	}

	/// <summary>
	/// 消耗类型，金币还是钻石
	/// </summary>
	public int cost_by
	{
		get;
		set;
	}

	/// <summary>
	/// 消耗数量
	/// </summary>
	public int cost_count
	{
		get;
		set;
	}

	/// <summary>
	/// 门限
	/// </summary>
	public int threshold
	{
		get;
		set;
	}

	/// <summary>
	/// 抽取次数
	/// </summary>
	public int times
	{
		get;
		set;
	}

	/// <summary>
	/// 首次抽奖是否保底，1是，0不是
	/// </summary>
	public int first_lottery
	{
		get;
		set;
	}

	/// <summary>
	/// 每次抽奖是否保底，1是，0不是
	/// </summary>
	public int every_lottery
	{
		get;
		set;
	}

	/// <summary>
	/// 抽取次数1每天兑次数规则
	/// </summary>
	public int rule1
	{
		get;
		set;
	}

	/// <summary>
	/// 抽取次数2每天兑次数规则
	/// </summary>
	public int rule2
	{
		get;
		set;
	}

	/// <summary>
	/// An int here, while LotteryVo.version is a string.
	/// </summary>
	public int version
	{
		get;
		set;
	}
}
