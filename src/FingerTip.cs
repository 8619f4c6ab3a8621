/*
 * Shows a hint marker at one of several random positions when a static flag is raised and level
 * 300005 has not been passed. Otherwise it hides the marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class FingerTip : MonoBehaviour
{
	public static bool mIsTip = false;
	public List<Transform> mTransList;

	public void Open ()
	{
		LevelStats levelStats = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId (300005);
		this.gameObject.SetActive (true);
		if (mIsTip && !levelStats.bIsFirstPass) {
			int id = UnityEngine.Random.Range (0, mTransList.Count);
			this.transform.position = mTransList [id].position;
			// Clearing the static flag, which all FingerTip instances share, means one raise
			// produces one tip.
			mIsTip = false;
		} else {
			Close ();
		}
	}
	
	
	public void Close ()
	{
		this.gameObject.SetActive (false);
	}
}
