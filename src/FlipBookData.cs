/// <summary>
/// The drop event's flip-book entry from the server's drop config ("description"), filled by
/// JSONReader and kept as GameProfile.mlocalDropBookData. No field of it is read yet.
/// </summary>
public class FlipBookData : IBaseDataObject
{
	public FlipBookData()
	{
	}
}
