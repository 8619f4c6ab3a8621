/// <summary>
/// Internal struct of public fields: five strings, one CostType and one int.
/// </summary>
internal struct IAP_DATA
{
	public string iconname;
	public CostType costType;
	public int costValueOrID;
	public string priceDiscount;
	public string title;
	public string description;
	public string price;
}
