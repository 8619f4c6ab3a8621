/// <summary>
/// One lottery entry: order, visibility, cost type, and the item and count it gives.
/// </summary>
public class LotteryConfigData
{
	public int gift_id;
	public int order;
	public bool visible;
	public string lottery_name;	
	public COST_BY_TYPE cost_by;
	public ITEM_TYPE item_type;
	public int item_id;
	public int item_count;	
	public string icon;
	
}
