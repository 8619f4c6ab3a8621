/// <summary>
/// Six internal states, eStop at 0 through eDragState_Right at 5.
/// </summary>
internal enum DragState
{
	eStop,
	eUp,
	eDown,
	eDragState_None,
	eDragState_Left,
	eDragState_Right
}
