/// <summary>
/// Eight categories from 0 run from kTrackPieceCategoryNormal through
/// kTrackPieceCategoryEnvironmentTransitionEnd at 7, and kTrackPieceMaxx at 8 equals their count.
/// Start and End members come in pairs, such as CompoundPieceStart at 1 and CompoundPieceEnd at 3
/// with CompoundPieceMiddle at 2 between them.
/// </summary>
public enum TrackPieceTypeCategory
{
	kTrackPieceCategoryNormal,
	kTrackPieceCategoryCompoundPieceStart,
	kTrackPieceCategoryCompoundPieceMiddle,
	kTrackPieceCategoryCompoundPieceEnd,
	kTrackPieceCategoryEnvironmentSetTransitionStart,
	kTrackPieceCategoryEnvironmentSetTransitionEnd,
	kTrackPieceCategoryEnvironmentTransitionStart,
	kTrackPieceCategoryEnvironmentTransitionEnd,
	kTrackPieceMaxx
}
