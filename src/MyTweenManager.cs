/*
 * Provides coroutines that ease a Transform's local position, rotation or scale toward a target
 * over a duration, and then invoke an optional finish callback. Each coroutine advances a 0–1
 * factor by Time.deltaTime / duration every frame and clamps it. Each one stops early if the
 * Transform becomes null.
 */
using System.Collections;
using UnityEngine;

public class MyTweenManager : ISingleton<MyTweenManager> {
    public delegate void OnTweenFinish();

    public MyTweenManager() {}

    public IEnumerator MoveGameObject(Transform trans, float duration, Vector3 toPos, OnTweenFinish m=null) {
        if (trans != null) {
            Vector3 fromPos = trans.localPosition;
            // The loop also checks trans each frame, so a destroyed object ends the tween. The
            // finish callback still runs afterwards.
            for (float factor = 0f; factor < 1 && trans != null; ) {
                factor += Time.deltaTime / duration;
                factor = Mathf.Clamp01(factor);
                // This is a sine ease-in-out curve: a factor of 0 gives 0, 0.5 gives 0.5 and 1
                // gives 1, so the motion is slow at both ends.
                trans.localPosition = Vector3.Lerp(fromPos, toPos, 0.5f * (Mathf.Sin((factor - 0.5f) * Mathf.PI) + 1));
                yield return null;
            }

            if (trans != null) {
                trans.localPosition = toPos;
            }

            if (m != null) {
                m();
            }
        }
    }

    public IEnumerator RotateGameObject(Transform trans, float duration, Vector3 angleToRotate, OnTweenFinish m=null) {
        if (trans != null) {
            Quaternion fromRotation = trans.localRotation;
            for (float factor = 0f; factor < 1 && trans != null; ) {
                factor += Time.deltaTime / duration;
                factor = Mathf.Clamp01(factor);
                float angle = 0f;
                // Mapping the factor to an angle from π to 2π and computing cos·0.5+0.5 gives the
                // same 0→1 ease curve as MoveGameObject.
                angle = Mathf.Lerp(1f * Mathf.PI, 2f * Mathf.PI, factor);
                float cosFactor = (Mathf.Cos(angle) * 0.5f + 0.5f);
                // The rotation is reset to the start rotation every frame before rotating, so the
                // applied angle is absolute, not added on top of the previous frame's rotation.
                trans.localRotation = fromRotation;
                trans.Rotate(angleToRotate * cosFactor);
                yield return null;
            }

            if (m != null) {
                m();
            }
        }
    }

    public IEnumerator ScaleGameObject(Transform trans, float duration, Vector3 toScale, OnTweenFinish m=null) {
        if (trans != null) {
            Vector3 fromScale = trans.localScale;
            for (float factor = 0f; factor < 1 && trans != null; ) {
                factor += Time.deltaTime / duration;
                factor = Mathf.Clamp01(factor);
                float angle = 0f;
                angle = Mathf.Lerp(1f * Mathf.PI, 2f * Mathf.PI, factor);
                float cosFactor = (Mathf.Cos(angle) * 0.5f + 0.5f);
                trans.localScale = Vector3.Lerp(fromScale, toScale, cosFactor);
                yield return null;
            }

            if (m != null) {
                m();
            }
        }
    }
}
