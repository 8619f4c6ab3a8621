/*
 * Flies an effect object across the UI layer toward a target. UI2WorldPlayEffect copies a sprite's
 * look onto mFlyWithSprite and runs two coroutines at once: one slides that sprite to its parent's
 * origin, and the other moves the whole object toward a world transform that is projected into UI
 * space again on every frame. StartPlayEffect instead flies straight to targetTrans and then hands
 * off to IngameUIMgr's main UI, which shows its circle effect and later destroys the shoe effect.
 */
using UnityEngine;
using System.Collections;

public class SuperShoeFlyEffectController : MonoBehaviour {
	#region SerializeField Variables
	[SerializeField]
	private Transform targetTrans;
	[SerializeField]
	private UISprite mFlyWithSprite;
	
	#endregion
	
	private Vector3 startPos;
	private Vector3 desPos;

	private Vector3 transitPoint;
	private Vector3 dirApeakDistance;
	
	private float dStartCircleAmount = 0.33f;
	private float dStartRadius = 80f;
	
	
	private float dCircleRadius = 150f;
	
	// 飞行时间
	private float dPhaseOneTime = 0.5f;
	private float dPhaseTwoTime = 0.7f;
	private float dPhaseThreeTime = 0.3f;

	public void setDesTrans(Transform ts){
		this.targetTrans = ts;
	}

	public void UI2WorldPlayEffect(Vector3 itempos,UISprite targetSprite,Transform desPosObj,float dTime = 0.6f ){
		foreach(ParticleSystem particle in GetComponentsInChildren<ParticleSystem>()){
			particle.Play();
		}
		// itempos is applied as a local position under this object's parent.
		this.transform.localPosition = itempos;
		mFlyWithSprite.enabled = true;
		mFlyWithSprite.spriteName = targetSprite.spriteName;
		mFlyWithSprite.transform.position = targetSprite.transform.position;
		mFlyWithSprite.atlas = targetSprite.atlas;
		mFlyWithSprite.depth = targetSprite.depth;
		mFlyWithSprite.width = targetSprite.width;
		mFlyWithSprite.height = targetSprite.height;

		StartCoroutine(FlySpriteToZero(dTime));

		StartCoroutine(FlyToWorldTargetFromUI(itempos, desPosObj, dTime));
	}

	IEnumerator FlySpriteToZero( float dTime ){
		float startTime = Time.time;
		Vector3 startPos = mFlyWithSprite.transform.localPosition;

		while ((Time.time - startTime) < dTime) {
			mFlyWithSprite.transform.localPosition = Vector3.Lerp(startPos, Vector3.zero, (Time.time - startTime)/dTime);

			yield return null;
		}
	}

	
	IEnumerator FlyToWorldTargetFromUI( Vector3 startPos,Transform desPosObj, float dTime = 0.6f  ){
		float startTime = Time.time;
		Vector3 uiCameraWorldPos = Vector3.zero;
		// The start point is lowered 20 units and flattened to z 0, and each frame the end point
		// is raised 100 units above the projected target.
		startPos.y -= 20;
		startPos.z = 0;
		while ((Time.time - startTime) < dTime) {
			// The target goes through the game camera to screen space and back through the UI
			// camera on every frame, so a moving target is followed.
			Vector3 screenPos = GameCamera.SharedInstance.camera.WorldToScreenPoint(desPosObj.position);
			uiCameraWorldPos = UICamera.mainCamera.ScreenToWorldPoint(screenPos);
			desPos = transform.parent.InverseTransformPoint(uiCameraWorldPos);
			desPos.z = 0;
			desPos.y += 100;
			transform.localPosition = Vector3.Lerp(startPos, desPos, (Time.time - startTime)/dTime);
			yield return null;
		}		
	}
	
	public void StartPlayEffect( Vector3 itempos, bool isCalculate ){
		foreach(ParticleSystem particle in GetComponentsInChildren<ParticleSystem>()){
			particle.Play();
		}

		Vector3 temp = Vector3.zero;

		//计算世界到UI图层的位置
		if( isCalculate ){
			Vector3 screenPos = GameCamera.SharedInstance.camera.WorldToScreenPoint(itempos);
			temp = UICamera.mainCamera.ScreenToWorldPoint(screenPos);
		}else{
			temp = itempos;
		}

		temp.z = -100;
		this.transform.position = temp;

		// The destination is targetTrans in the parent's local space, the same space as startPos,
		// so the later Lerp stays in one space.
		desPos = this.transform.parent.InverseTransformPoint(targetTrans.position);
		desPos.z = -100;
		this.transform.LookAt(targetTrans.position);
		startPos = this.transform.localPosition;
		startPos.z = -100;
		dirApeakDistance = Vector3.Cross(desPos-startPos, Vector3.forward).normalized;
		
		transitPoint = Vector3.Lerp(this.transform.localPosition, desPos, dStartCircleAmount);
		transitPoint += -dirApeakDistance * dStartRadius;
		transitPoint.z = -100;
		
		// Cancels any flight still running on this component, including the two coroutines from
		// UI2WorldPlayEffect, before the new one starts.
		StopAllCoroutines();
		StartCoroutine("CoroutineToFly");
	}
	
	IEnumerator CoroutineToFly(){
		float startTime = Time.time;
		while( (Time.time - startTime) < dPhaseOneTime ){
			transform.localPosition = Vector3.Lerp(startPos,desPos,(Time.time-startTime)/dPhaseOneTime);
			yield return null;
		}

		// After the 0.5 second flight the main UI starts its circle and particle effects, and 0.8
		// seconds later it destroys the shoe effect.
		IngameUIMgr.Instance.mIngameMainUI.setBloodCircleEffectState(true);
		IngameUIMgr.Instance.mIngameMainUI.StartTransparentParticle();
		yield return new WaitForSeconds(0.8f);

		IngameUIMgr.Instance.mIngameMainUI.DestoryShoeEffect();
	}

}
