/// <summary>
/// eStop is 0, the default drag state.
/// </summary>
internal enum DragState
{
	eStop,
	eUp,
	eDown
}
