/// <summary>
/// The "pvp/login" reply handed to PVPLogic.LoginGame's callback; none of its fields is read yet.
/// </summary>
public class PvpLoginData : IBaseDataObject
{
    public PvpLoginData()
    {
    }
}
