/// <summary>
/// An entry of the drop event's "control_pos" list; the client reads none of its fields.
/// </summary>
public class DropRankRoleData : IBaseDataObject
{
    public DropRankRoleData()
    {
    }
}
