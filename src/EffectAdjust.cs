/*
 * Restarts the TweenPosition on the same GameObject from its beginning each time the object is
 * enabled.
 */
using UnityEngine;

public class EffectAdjust : MonoBehaviour 
{
	private TweenPosition mTween;

	void OnEnable()
	{
		// The component is looked up once and then cached.
		if(mTween == null)
		{
			mTween = GetComponent<TweenPosition>();
		}

		if(mTween != null)
		{
			mTween.ResetToBeginning();
			mTween.PlayForward();
		}
	}
}
