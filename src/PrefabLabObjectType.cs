/// <summary>
/// Four kinds from 0: Root, then SkinnedMesh 1, NotSpecified 2 and Old 3.
/// </summary>
public enum PrefabLabObjectType
{
	Root,
	SkinnedMesh,
	NotSpecified,
	Old
}
