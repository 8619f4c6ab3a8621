/*
 * Score distance stages held as min, max, rate and endless-flag arrays.
 */
using UnityEngine;

public class TrackDistanceRateConfigData
{
	public int nTrackScoreId;
	public int[] nMinDistanceStage;
	public int[] nMaxDistanceStage;
	public int[] nRate;
	public bool[] bEndless;
}
