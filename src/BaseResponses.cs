/// <summary>
/// Holds two int fields, a string and a ulong, all private to the struct.
/// </summary>
public struct BaseResponses
{
	private int nRet;
	private string strMsg;
	private int nErrorCode;
	private ulong tServerTime;
}
