/// <summary>
/// Holds a level id and whether that level was won or lost.
/// </summary>
public class LevelReportStruct
{
    public int levelId;

    public bool winOrLose;

    public LevelReportStruct()
    {
        
    }
}
