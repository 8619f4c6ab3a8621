/// <summary>
/// The drop event's gold-count switches as the server's drop config sets them
/// (EndlessRankNetwork): how the gold label is shown, and whether the new gold count is on.
/// </summary>
public class UIEndlessRunShootDownWndMgr
{
    public static int GOLD_LABEL_OUTPUT_TYPE;
    public static int g_new_golden_num_switch;
}
