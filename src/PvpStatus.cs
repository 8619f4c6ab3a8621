/// <summary>
/// A PK match result as PVPLogic sends it to the server ("status": 0 win, 1 lost, 2 draw, 3 still
/// waiting for the rival's score, 4 given up); the same numbers as PvpResultData.RESULT_*.
/// </summary>
public enum PvpStatus
{
    PVPSTATUS_WIN = 0,
    PVPSTATUS_LOST = 1,
    PVPSTATUS_DRAW = 2,
    PVPSTATUS_WAIT = 3,
    PVPSTATUS_GIVEUP = 4,
}
