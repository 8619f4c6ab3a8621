/// <summary>
/// Slots One to Three are 0 to 2, and Total equals 3, the slot count.
/// </summary>
public enum ArtifactSlotType
{
	One,
	Two,
	Three,
	Total
}
