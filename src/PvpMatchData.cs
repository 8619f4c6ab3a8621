/// <summary>
/// The rival found for a PK match ("pvp/start" reply): the match id, the room and the rival's
/// name, face, level, score and character.
/// </summary>
public class PvpMatchData : IBaseDataObject
{
    public uint pid { get; set; }
    public uint zone { get; set; }
    public string enemy_name { get; set; }
    public int enemy_icon { get; set; }
    public int enemy_level { get; set; }
    public int enemy_score { get; set; }
    public int enemy_roleid { get; set; }
    public int enemy_petid { get; set; }
    public int enemy_themeid { get; set; }
}
