/*
 * Inspector-editable move settings (start X, end X, time, scale) for two tear-card items.
 */
using UnityEngine;

public class ConfigTearCardUI : MonoBehaviour {


	[System.Serializable]
	public class MoveItamParam
	{
		public float startX;
		public float endX;
		public float time;
		public Vector3 scale = Vector3.one; 
	}
	
	public MoveItamParam mHalfBody;
	public MoveItamParam mPrize;
}
