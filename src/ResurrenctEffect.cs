/*
 * Each time the object is enabled, it restores the effect's scale and the label's position, then
 * starts two looping tweens: the effect repeatedly scales toward half size and the label
 * repeatedly shakes its rotation.
 */
using UnityEngine;

public class ResurrenctEffect : MonoBehaviour {

    public GameObject mResurrectEffect = null;
    public GameObject mResurgenceLabel = null;

    void OnEnable()
    {
        mResurrectEffect.transform.localScale = Vector3.one;
        mResurgenceLabel.transform.localPosition = Vector3.zero;

        iTween.ScaleTo(mResurrectEffect, iTween.Hash("scale", Vector3.one * 0.5f, "time", 0.5f, "loopType", iTween.LoopType.loop, "easetype", iTween.EaseType.easeInOutBounce));

        iTween.ShakeRotation(mResurgenceLabel.gameObject, iTween.Hash("z", 10.0f, "time", 1.0f, "delay", 0.0f, "speed", 10, "loopType", iTween.LoopType.loop, "EaseType", iTween.EaseType.easeInOutExpo));
    }


	
}
