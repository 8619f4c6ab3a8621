/// <summary>
/// 奖项
/// </summary>
public class LotteryAward
{
	/**
	* @奖品ID
	*/
	public int id{get;set;}

	/**
	* @ 奖品类型：0，抽奖未中或者水晶，1，金币，2，爱心，3,未知,4角色，5碎片
	*/
	public int type{get;set;}

	/**
	* @具体对象，角色类型为角色ID，碎片类型为碎片ID
	*/
	public int award_id{get;set;}

	/**
	* @剩余次数
	*/
	public int award_count{get;set;}

}
/// <summary>
/// Rows built from the "info" array in the getshiwu reply.
/// </summary>
public class EntityAwardInfo : IBaseDataObject
{
	/**
   * 实物编号
   */
	public int id { get; set; }
	/**
	 * 实物名称
	 */
	public string name { get; set; }
	/**
	 * 号码数
	 */
	public int num { get; set; }
	/**
	 * 中奖时间
	 */
	public int got_time { get; set; }

}
