/// <summary>
/// The drop event's switches ("user/dropConfig" reply, read from its top level): whether drops are
/// on, how often they come in endless runs (drop_interval) and in levels (main_drop_interval), the
/// pass reward (up_interval, up_min_num, up_max_num) and the two show switches.
/// </summary>
public class DropRankServerConfigData : IBaseDataObject
{
    /// <summary>
    /// A drop every interval metres, with pro percent chance.
    /// </summary>
    public class DropInterval : IBaseDataObject
    {
        public int interval { get; set; }
        public int pro { get; set; }
    }

    public int drop_switch { get; set; }
    public DropInterval drop_interval { get; set; }
    public DropInterval main_drop_interval { get; set; }
    public int up_interval { get; set; }
    public int up_min_num { get; set; }
    public int up_max_num { get; set; }
    public int jump_complete { get; set; }
    public int jump_amount { get; set; }
}
