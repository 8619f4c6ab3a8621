/*
 * Turns a map root about its X axis from vertical drags, with inertia and end limits, and keeps
 * active only the map pieces around the current angle. OnDrag and OnPress, forwarded by FireDrag,
 * store the latest delta and the press state. Update feeds that delta to drag each frame and damps
 * it toward zero after release. RotateWorlMap instead tweens to a target angle through Lerp, and
 * IsAutoDraging blocks manual dragging until onComplete. mCurRotateAngle holds the total rotation
 * in degrees, kept between 0 and mRotateMaxAngle, and each 180 degrees of it selects the next
 * mWorldMapList entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragWorldMapModel : MonoBehaviour {

    /// <summary>
    /// Length of the RotateWorlMap tween, in seconds.
    /// </summary>
    const float const_anim_time = 1;
    public bool bUsedManualMaxAngle;
    public float ManualMaxAngle = 370;

    public Transform RotateRootTrans;

	public  List<GameObject> 			mWorldMapList				= new List<GameObject>();
    public  GameObject                  SnowEffectGo;

    private DragState                   mCurDragState;

    private Vector3                     originalLocalRotation 	    = new Vector3(-80, 0, 0);
    private float                       mDampFactor                 = 5f;
    private float                       mDragFactor                 = 0.1f;

    private int                         nMapIndex                   = 0;
    private int                         mOldIndex                   = 0;
    
    private float                       mCurRotateAngle             = 0f;
    private float                       mRotateMaxAngle             = 0;
    
    private float                       mDragDelta                  = 0f;
    private float                       mOldDelta                   = 0f;
    
    private bool                        bIsDrag                     = false;
    private bool                        bIsPress                    = false;

    private float                       mCloudSpeed;
    public static bool                   IsAutoDraging = false;

    bool bCanPlayingDragSound;

    bool bIsEnd;

    bool bCanPlayDragEndSound;

    void Awake() {
        if (bUsedManualMaxAngle) {
            mRotateMaxAngle = ManualMaxAngle;
        } else {
            // Example: with 4 maps the limit is (4 - 2) * 180 + 65 = 425 degrees.
            mRotateMaxAngle = (mWorldMapList.Count - 2) * 180 + 65;
        }
    }
    public void RotateWorlMap(float targetAngle) {
        rollToTargetLevel(targetAngle);
    }

    DragState oldDragDirection = DragState.eDragState_None;

    public void OnDrag(Vector2 delta) {
        mDragDelta	 = delta.y;
        // A positive delta.y counts as Left. drag compares this state with the previous one to
        // re-arm the end-of-drag sound.
        mCurDragState = mDragDelta > 0 ? DragState.eDragState_Left : DragState.eDragState_Right;
        bIsDrag = true;

        // While the tutorial gate is on, a drag in the hinted direction closes the hint after 0.5
        // s. Upward (guideDir 1) is closed by a positive delta.y, downward by a negative one.
        if (DragMapTips.bCanMapDrag) {
            if (delta.y > 0 && DragMapTips.guideDir > 0) {
                WorldMapUIMgr.Instance.CloseDragTips(0.5f);
            }else if(delta.y < 0 && DragMapTips.guideDir < 0) {
                WorldMapUIMgr.Instance.CloseDragTips(0.5f);

            }
        }
    }

    public void OnPress(bool isPress) {
        bIsPress = isPress;

        if (isPress) {
            // Each new press re-arms both the drag sound and the end sound.
            bCanPlayingDragSound = true;
            bCanPlayDragEndSound = true;
        }
    }

    float mTaretAngle;

    void rollToTargetLevel(float targetAngle) {
        preValue = 0;
        mTaretAngle = targetAngle;
        float startAngle    = mCurRotateAngle;
        // The map turns by startAngle minus the target. Example: at 100 degrees with a target of
        // 360, targetValue is -260 and the state becomes Right.
        float targetValue   = startAngle - targetAngle;

        if (Mathf.Abs(targetValue) < 0.005f) {
            return;
        }
        IsAutoDraging = true;
        mCurDragState = targetValue > 0 ? DragState.eDragState_Left : DragState.eDragState_Right;
        // iTween calls Lerp by name with values from 0 to targetValue using spring easing, then
        // calls onComplete.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", targetValue, "onupdate", "Lerp", "oncomplete", "onComplete", "time", const_anim_time, "easetype", iTween.EaseType.spring));
    }

    float preValue;
    void Lerp(float step) {
        // Lerp receives running totals, so the change since the last call gives this frame's step.
        // That is why preValue is reset to 0 before and after each tween. With targetValue -260,
        // the angle rises by 260.
        float s = step - preValue;
        RotateRootTrans.Rotate(Vector3.left, s);
        preValue = step;
        mCurRotateAngle += -s;
        // The cast applies before the division, so this is integer division. Example: 370 gives
        // index 2, which enables maps 2 and 3.
        nMapIndex = (int)mCurRotateAngle / 180;
        enableMap(nMapIndex);
    }

    void onComplete() {
        preValue = 0;
        IsAutoDraging = false;
    }

    void drag(bool bWithFactor) {
        // During a tween, both manual drag and inertia are frozen.
        if (IsAutoDraging) {
            return;
        }
        if (bWithFactor) {
            // Only live drag deltas are scaled by 0.1. The damped inertia path reuses the already
            // scaled value.
            mDragDelta *= mDragFactor;
        }

        // When a step would leave the 0 to max range, it becomes a 0.2 degree nudge back inside.
        // Example: at angle 1 with delta 5, the delta becomes -0.2 and the angle moves to 1.2.
        if (mCurRotateAngle + (-mDragDelta) < 0) {
            bIsEnd = true;
            mDragDelta = -0.2f;
        } else if (mCurRotateAngle + (-mDragDelta) > mRotateMaxAngle) {
            bIsEnd = true;
            mDragDelta = 0.2f;
        }

        mCurRotateAngle += -mDragDelta;
        RotateRootTrans.Rotate(Vector3.left, mDragDelta);

        // Reversing direction clears the end state and allows the end sound to play again.
        if (mCurDragState != oldDragDirection) {
            bIsEnd = false;
            bCanPlayDragEndSound = true;
            oldDragDirection = mCurDragState;
        }

        if (bIsEnd) {
            if (bCanPlayDragEndSound) {
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.RollUI_Map_Drag_END);
                bCanPlayDragEndSound = false;
            }
        }

        nMapIndex = (int)mCurRotateAngle / 180;
        // The active maps are switched only when the 180-degree segment changes.
        if (nMapIndex != mOldIndex) {
            enableMap(nMapIndex);
            mOldIndex = nMapIndex;
        }
    }

    void enableMap(int nIndex) { 
        for(int i = 0; i < mWorldMapList.Count; i++) {
            // Only the segment at the index and the next one stay active. If the index is at the
            // last entry, only that map is shown.
            if (i == nIndex || i == nIndex + 1) {
                mWorldMapList[i].gameObject.SetActive(true);
            } else {
                mWorldMapList[i].gameObject.SetActive(false);
            }
        }
    }

    void IsShowSnowEffect() {
        // The snow effect shows from 360 degrees on. The activeSelf checks prevent calling
        // SetActive again every frame.
        if (mCurRotateAngle >= 360) {
            if (SnowEffectGo.activeSelf == false) { SnowEffectGo.SetActive(true); }
        } else {
            if (SnowEffectGo.activeSelf == true) { SnowEffectGo.SetActive(false); }
        }
    }
	
	void Update () {
        // A delta that has not changed since last frame counts as the drag having stopped, since
        // OnDrag did not write a new value.
        if (mDragDelta - mOldDelta == 0) {
            bIsDrag = false;
        }

        if (bIsDrag == true) {
            // The drag sound plays once per press and not while pushing against an end.
            if (bCanPlayingDragSound && !bIsEnd) {
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Draggable_Panel_Or_Drag_Level_Map);
                bCanPlayingDragSound = false;
            }
            drag(true);
        } else if (bIsDrag == false && bIsPress == false) {
            // After release, the delta decays toward 0. At 60 fps with a factor of 5, each frame
            // keeps about 1 - 5/60 ≈ 92% of it.
            mDragDelta = Mathf.Lerp(mDragDelta, 0, Time.deltaTime * mDampFactor);
            drag(false);
        }
        // Saved for the next frame's check of whether the drag has stopped.
        mOldDelta = mDragDelta;
        IsShowSnowEffect();
	}

}
