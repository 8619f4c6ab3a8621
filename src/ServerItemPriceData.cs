/// <summary>
/// An item's shop values from the server (common/getitems type 10); they replace the same fields
/// of the local Item table row.
/// </summary>
public class ServerItemPriceData : IBaseDataObject
{
    public ServerItemPriceData()
    {
    }

    public int nItemID { get; set; }
    public int nSaleState { get; set; }
    public string strDes { get; set; }
    public int nPropFuctionValue { get; set; }
    public string strFirstBuyDes { get; set; }
    public int nFirstBuyFucntionValue { get; set; }
}
