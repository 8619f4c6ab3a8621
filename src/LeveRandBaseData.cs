/// <summary>
/// One row of a level's board as the server sends it ("user/rankByLevel", under "ranks"): the
/// player's uid, name, face number and score on that level.
/// </summary>
public class LeveRandBaseData : IBaseDataObject
{
    public string uid { get; set; }
    public string name { get; set; }
    public string icon { get; set; }
    public int score { get; set; }
    public int level { get; set; }
}
