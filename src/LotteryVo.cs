/// <summary>
/// 抽奖配置
/// </summary>
public class LotteryVo
{
	public int pointScore
	{
		get;
		set;
	}

	public string version
	{
		get;
		set;
	}

	public LotteryButton[] button1
	{
		get;
		set;
	}

	public LotteryButton[] button2
	{
		get;
		set;
	}

	public LotteryButton[] button3
	{
		get;
		set;
	}

	public LotteryButton[] button4
	{
		get;
		set;
	}

	/// <summary>
	/// Left null by LotteryNet; the pool arrives as raw text in json.
	/// </summary>
	public LotteryItem[] lottery
	{
		get;
		set;
	}

	/// <summary>
	/// Holds the select reply's "lottery" value as its ToString() text.
	/// </summary>
	public string json
	{
		get;
		set;
	}
}

/// <summary>
/// 抽奖项
/// </summary>
public class LotteryItem
{
	/// <summary>
	/// 奖品id
	/// </summary>
	public int id
	{
		get;
		set;
	}
	
	/// <summary>
	/// 是否显示，0不显示，1显示
	/// </summary>
	public int visible
	{
		get;
		set;
	}

    /// <summary>
    /// 奖品名称
    /// </summary>
    public string lotter_name
    {
        get;
        set;
    }

	/// <summary>
	/// 奖励等级，0同TYPE，1小奖，2中奖，3大奖
	/// </summary>
	public int award_level
	{
		get;
		set;
	}

	/// <summary>
	/// 保底次数
	/// </summary>
	public int time
	{
		get;
		set;
	}

	/// <summary>
	/// 限制次数
	/// </summary>
	public int limit_count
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
	/// 消耗类型，金币还是水晶
	/// </summary>
	public string cost_by
	{
		// A string here, while LotteryButton.cost_by is an int.
		get;
		set;
	}

	/// <summary>
	/// 类型，0未中奖或者水晶，1金币，2体力，3idtrt，4idatk
	/// </summary>
	public int type
	{
		get;
		set;
	}

	/// <summary>
	/// 需要的对象ID, type 3,4时需要
	/// </summary>
	public int award_id
	{
		get;
		set;
	}

	/// <summary>
	/// 数量
	/// </summary>
	public int item_count
	{
		get;
		set;
	}

	/// <summary>
	/// 具体概率为概率/10000
	/// </summary>
	public int probability
	{
		// For example, 2500 means 25%.
		get;
		set;
	}

	/// <summary>
	/// 奖品图
	/// </summary>
	public string img
	{
		get;
		set;
	}
}
