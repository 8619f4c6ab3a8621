/*
 * Makes an obstacle drop in and wobble once the player comes near. Enabling hides its children.
 * The first time the player is within 50 units, the children are shown and the object falls from
 * local height 6 under constant acceleration. On landing it rocks about z with a shrinking swing
 * until it settles upright.
 */
using UnityEngine;

public class DropObstacle : MonoBehaviour {
	
	bool bFalling = false;
	float mMinDistance = 50;
	bool bTwisting = false;
	bool bAnimating = false;
	float startY = 6.0f;
	float dStartTime;
	float dAcceleration = 30f;
	float dZRotateValue = 14;
	float dZRotateSpeed = 45;
	float dZRotateMinusSpeed = 14;
	bool bAddRotate = false;
	
	void OnEnable(){
		bFalling = false;
		bTwisting = false;
		bAnimating = false;
		enableChildren(false);
	}
	
	void enableChildren(bool bActive)
	{
		for(int i = 0;i<this.transform.childCount;i++){
			NGUITools.SetActive(transform.GetChild(i).gameObject,bActive);
		}
	}
	
	void Update () 
	{
		if(Vector3.Distance(this.transform.position,GamePlayer.SharedInstance.transform.position) <= mMinDistance) 
		{
			if(!bAnimating){
				enableChildren(true);
				bAnimating = true;
				bFalling = true;
				bTwisting = false;
				
				dStartTime = Time.time;
				this.transform.localPosition = new Vector3(0,startY,0);
				
			}
		}
		
		if(bFalling)
		{
			float nowTime = Time.time - dStartTime;
			// Distance fallen is a·t²/2, so with acceleration 30 and height 6 it lands when t² =
			// 0.4, after about 0.63 s.
			float s = 0.5f * dAcceleration * nowTime * nowTime ;
			this.transform.localPosition = new Vector3(0,startY - s,0);
			if(s >= startY)
			{
				bFalling = false;
				bTwisting = true;
				dZRotateValue = 14;
				bAddRotate = true;
				this.transform.localPosition = Vector3.zero;
			}
		}
		
		if(bTwisting)
		{
			// Euler z is read in the range 0 to 360, so values over 180 become negative for
			// comparison with ±limit.
			float zValue = this.transform.localRotation.eulerAngles.z;
			if(zValue>180){
				zValue = zValue - 360;
			}
			
			
				// The limit starts at 14 degrees and drops by 14 per second, so the wobble ends
				// after about one second.
				dZRotateValue -= Time.deltaTime*dZRotateMinusSpeed;
			
			if(bAddRotate){
				zValue += Time.deltaTime*dZRotateSpeed;
				if(zValue >= dZRotateValue)
				{
					zValue = dZRotateValue;
					bAddRotate = false;
				}
			}else{
				zValue -= Time.deltaTime*dZRotateSpeed;
				
				if(zValue <= -dZRotateValue)
				{
					zValue = -dZRotateValue;
					bAddRotate = true;
				}
			}
			
			
			this.transform.localRotation = Quaternion.Euler(0,0,zValue);
			if(dZRotateValue <= 0){
				this.transform.localRotation = Quaternion.Euler(0,0,0);
				bTwisting = false;
			}

		}
		
	}
}
