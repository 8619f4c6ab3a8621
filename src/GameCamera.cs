using UnityEngine;

/// <summary>
/// The main camera of a run. Before the run it keeps its place in the scene (the start temple)
/// and may look at a point of the intro; then it flies behind the player and follows at
/// RunFollowDistance behind and RunFollowHeight above, looking a little above the player. Effects
/// turn it around the player (DoRotateCamera) or bring it nearer (pullNearCamera) over a time.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera SharedInstance;

    public Camera mMainCamera;

    public float RunFollowDistance = 6f;
    public float RunFollowHeight = 3f;

    /// <summary>
    /// The point looked at is this share of RunFollowHeight above the player.
    /// </summary>
    public float dFocusOffset = 0.2f;

    /// <summary>
    /// The run opens with the start temple intro (NewStartingTemple) rather than behind the player.
    /// </summary>
    public bool mIsNewCamera = true;

    /// <summary>
    /// During the intro: the camera stays and turns toward mStartLookTrans when one is set.
    /// </summary>
    public bool mIsStartLook = false;
    public Transform mStartLookTrans;

    /// <summary>
    /// The camera stays where it is (level-end QTE).
    /// </summary>
    public bool IsStopMove = false;

    /// <summary>
    /// Set at the level end while the camera turns to show the result.
    /// </summary>
    public bool IsCalcuMode = false;

    /// <summary>
    /// Seconds the fly from the intro to the follow place takes.
    /// </summary>
    public float FlyOutTime = 1f;

    private Vector3 mStartPosition;
    private Quaternion mStartRotation;

    private bool mIsFollow = false;
    private float mFlyTime = 0f;
    private float mFlyDuration = 0f;
    private Vector3 mFlyFromPosition;
    private Quaternion mFlyFromRotation;

    private Vector3 mRotateAxis = Vector3.up;
    private float mRotateAngle = 0f;
    private float mRotateTarget = 0f;
    private float mRotateSpeed = 0f;

    private float mPullNear = 0f;
    private float mPullNearTarget = 0f;
    private float mPullNearSpeed = 0f;

    void Awake()
    {
        SharedInstance = this;
        if (mMainCamera == null)
        {
            mMainCamera = GetComponent<Camera>();
        }
        mStartPosition = transform.position;
        mStartRotation = transform.rotation;
    }

    /// <summary>
    /// Back to the intro place, with no effect running.
    /// </summary>
    public void Reset()
    {
        IsStopMove = false;
        IsCalcuMode = false;
        mIsStartLook = false;
        mStartLookTrans = null;
        mIsFollow = false;
        mFlyDuration = 0f;
        mRotateAngle = mRotateTarget = 0f;
        mPullNear = mPullNearTarget = 0f;
        transform.position = mStartPosition;
        transform.rotation = mStartRotation;
    }

    /// <summary>
    /// The intro is over: fly behind the player and follow.
    /// </summary>
    public void NewCameraFlyOutEnd()
    {
        mIsStartLook = false;
        StartFollow(FlyOutTime);
    }

    /// <summary>
    /// Called by the boss intro when the camera should go behind the player, taking time seconds.
    /// </summary>
    public void BossCameraMoveEnd(float time)
    {
        StartFollow(time);
    }

    public void DoRotateCamera(float angle, Vector3 axis, float time)
    {
        mRotateAxis = axis;
        mRotateTarget = angle;
        mRotateSpeed = time > 0f ? Mathf.Abs(angle - mRotateAngle) / time : 0f;
        if (time <= 0f)
        {
            mRotateAngle = angle;
        }
    }

    public void UndoRotateCamera(float time)
    {
        DoRotateCamera(0f, mRotateAxis, time);
    }

    public void pullNearCamera(float distance, float time)
    {
        mPullNearTarget = distance;
        mPullNearSpeed = time > 0f ? Mathf.Abs(distance - mPullNear) / time : 0f;
        if (time <= 0f)
        {
            mPullNear = distance;
        }
    }

    public void pullNearCameraBack(float time)
    {
        pullNearCamera(0f, time);
    }

    /// <summary>
    /// The level is over: turn to the player's front on a win, to the side on a loss, and come
    /// nearer.
    /// </summary>
    public void CamInitBeforeLevelEnd(bool win)
    {
        IsCalcuMode = true;
        DoRotateCamera(win ? 180f : 90f, Vector3.up, 1.5f);
        pullNearCamera(2f, 1.5f);
    }

    /// <summary>
    /// Lets an animation on the camera run on after a pause.
    /// </summary>
    public void doUnPauseAnimation()
    {
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            foreach (AnimationState state in anim)
            {
                state.speed = 1f;
            }
        }
    }

    private void StartFollow(float time)
    {
        mIsFollow = true;
        mFlyTime = 0f;
        mFlyDuration = time;
        mFlyFromPosition = transform.position;
        mFlyFromRotation = transform.rotation;
    }

    private static float Toward(float current, float target, float step)
    {
        if (Mathf.Abs(target - current) <= step)
        {
            return target;
        }
        return current + (target > current ? step : -step);
    }

    void LateUpdate()
    {
        if (IsStopMove)
        {
            return;
        }
        if (mIsStartLook)
        {
            if (mStartLookTrans != null)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(mStartLookTrans.position - transform.position), 0.1f);
            }
            return;
        }
        if (!mIsFollow || GamePlayer.SharedInstance == null)
        {
            return;
        }

        mRotateAngle = Toward(mRotateAngle, mRotateTarget, mRotateSpeed * Time.deltaTime);
        mPullNear = Toward(mPullNear, mPullNearTarget, mPullNearSpeed * Time.deltaTime);

        Transform player = GamePlayer.SharedInstance.transform;
        Vector3 forward = player.forward;
        forward.y = 0f;
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = Vector3.forward;
        }
        forward.Normalize();
        Vector3 offset = -forward * (RunFollowDistance - mPullNear) + Vector3.up * RunFollowHeight;
        offset = Quaternion.AngleAxis(mRotateAngle, mRotateAxis) * offset;
        Vector3 focus = player.position + Vector3.up * (RunFollowHeight * dFocusOffset);
        Vector3 position = player.position + offset;
        Quaternion rotation = Quaternion.LookRotation(focus - position);

        if (mFlyDuration > 0f && mFlyTime < mFlyDuration)
        {
            mFlyTime += Time.deltaTime;
            float t = Mathf.Clamp01(mFlyTime / mFlyDuration);
            position = Vector3.Lerp(mFlyFromPosition, position, t);
            rotation = Quaternion.Slerp(mFlyFromRotation, rotation, t);
        }
        transform.position = position;
        transform.rotation = rotation;
    }
}
