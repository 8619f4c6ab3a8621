/// <summary>
/// The rival's score update that PVPLogic.onEventEnemyScore would carry ("pvp/synscore"); none of
/// its fields is read yet.
/// </summary>
public class PvpScore : IBaseDataObject
{
    public PvpScore()
    {
    }
}
