/*
 * Loops a tap-and-swipe finger hint for as long as the object is enabled. Each cycle places the
 * finger at its start, shows the effect at reduced scale, switches to the pressed sprite at full
 * effect scale, hides the effect, and then slides the finger along x before the coroutine starts
 * itself again. OnEnable starts the loop and OnDisable stops it by name.
 */
using UnityEngine;
using System.Collections;

public class FingerGuideItem : MonoBehaviour {

    [SerializeField]
    private UISprite mFinger;
    [SerializeField]
    private UISprite mEffect;

    [SerializeField]
    private Vector3 mFingerStartPos;
    [SerializeField]
    private Vector3 mFingerEndPos;
    private Vector3 effectOriginScale;

    [SerializeField]
    private float dEffectLowScale = 0.5f;
    [SerializeField]
    private float dMoveFingerTime = 0.01f;
    [SerializeField]
    private float dWaitExpandScaleTime = 0.1f;
    [SerializeField]
    private float dWaitEnableEffectSptTime = 0.05f;
    
    void Awake()
    {
        // Recorded before the coroutine shrinks the effect, so every cycle can restore the true
        // size.
        effectOriginScale = mEffect.transform.localScale;
    }

	
	void OnEnable () {
        StartCoroutine("PlayFingerGuideEffect");
	}

    IEnumerator PlayFingerGuideEffect() {
        mFinger.transform.localPosition = mFingerStartPos;
        mFinger.spriteName = "FingerRelease";
        mEffect.enabled = true;
        mEffect.transform.localScale = dEffectLowScale * effectOriginScale;

        float waitTime = Time.time + dWaitExpandScaleTime;
        while (Time.time < waitTime)
        { yield return null; }

        mFinger.spriteName = "FingerPressed";
        mEffect.transform.localScale = effectOriginScale;

        waitTime = Time.time + dWaitEnableEffectSptTime;
        while (Time.time < waitTime)
        { yield return null; }
        mEffect.enabled = false;

        float startTime = Time.time;
        Vector3 fingerCurrentPos = mFinger.transform.localPosition;
        float distance = mFingerEndPos.x - fingerCurrentPos.x;
        float startX = fingerCurrentPos.x;
        while (Time.time < startTime + dMoveFingerTime)
        {
            // Linear x interpolation. With start x 0, end x 200 and a duration of 0.5 s, 0.25 s in
            // gives x = 0.25 * 200 / 0.5 = 100. y and z keep their start values.
            fingerCurrentPos.x = (Time.time - startTime) * (mFingerEndPos.x - startX) / dMoveFingerTime + startX;
            mFinger.transform.localPosition = fingerCurrentPos;
            yield return null;
        }

        // The last frame's x is computed while time is still short of the end, so the finger may
        // stop just before mFingerEndPos.x before the next cycle resets it.
        StartCoroutine("PlayFingerGuideEffect");
    }

    void OnDisable()
    {
        StopCoroutine("PlayFingerGuideEffect");
    }
}
