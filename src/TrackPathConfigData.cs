/*
 * Track path config: type, start root, first pieces, a difficulty count and a list of int arrays
 * of selectable pieces.
 */
using System.Collections.Generic;

public class TrackPathConfigData
{
	public int nTrackId;														// Id
	public int nTrackType;														// 路段类型
	public int nTrackStartRoot;													// 出发根路段
	public int[] nFristTrackPiece;												// 第一个路段
	public int nDiffTrackNum;													// 难度数量
	public List<int[]> mDifficultyPaths;  										// 可选路段
}
