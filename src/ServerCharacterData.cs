/// <summary>
/// A character's price from the server (common/getitems type 1): the discounted unlock cost while
/// state is on.
/// </summary>
public class ServerCharacterData : IBaseDataObject
{
    public ServerCharacterData()
    {
    }

    public int id { get; set; }
    public int state { get; set; }
    public int unlockcost { get; set; }
}
