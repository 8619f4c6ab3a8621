/*
 * Layout of one road piece: obstacle, coin and prop IDs with their coordinate arrays, plus a
 * source road name to copy from.
 */
using UnityEngine;

public class CreateRoadConfigData
{
	public string strRoadName;
	
	public int[]     nObstaclePelriMex;
	public Vector3[] nObstacleCoords;		
	
	public int       nCoinNum;
	public Vector3[] nCoinCoords;        	// -1,-1(首次坐标),-2保留位置坐标，其余按顺序
	public int[] nCoinRotation;				// 朝向

	public int[]     nPropPelriMex;
	public Vector3[] nPropCoords;
	
	public string    strSrcRoadName;		// 复制源道路
}
