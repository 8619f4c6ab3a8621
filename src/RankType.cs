/// <summary>
/// eEndlessRank is 0, the default, and eDropRank is 1.
/// </summary>
public enum RankType
{
	eEndlessRank,
	eDropRank
}
