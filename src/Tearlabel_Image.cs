/// <summary>
/// Which in-run tip MoveInItem shows (IngameMainUI.ShowMoveInItem; 0 shows none): 1 to 3 and 6, 7
/// the name-tag tips, 4 and 5 the treasure box tips.
/// </summary>
public enum Tearlabel_Image
{
    TearLabel = 1,
    TearSuccessLabel = 2,
    TearFailLabel = 3,
    BallSuccessLabel = 4,
    BallFailLabel = 5,
    TearEscapeSuccess = 6,
    TearEscapeFailLabel = 7,
}
