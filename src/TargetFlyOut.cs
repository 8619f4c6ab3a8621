/*
 * Throws an object outward for g_FlyTime seconds and then hides it. StartFly records the original
 * local pose once and sets the direction, speed and shrink rate. While the game is started and not
 * paused, Update moves the object with a speed falling linearly to zero, spins it, and scales it
 * down to zero. When the scale reaches zero, the object deactivates itself, and OnDisable puts
 * back the recorded position, rotation and scale so it can fly again.
 */
using UnityEngine;

public class TargetFlyOut : MonoBehaviour {

    public const float g_FlyTime = 1.0f;
    private float mFlyTime = 0;
    private Vector3 mFlyDir;
    private float mSpeed = 200f;
    private float speedMinusAxis = 30f;
    private Quaternion originRotation;
    private Vector3 originScale;

    private Vector3 centerOffSet;

    // 每秒 缩放比例
    private Vector3 scaleOffSpeed;
    private Vector3 _scale;
    /// <summary>
    /// The original pose is captured only on the first StartFly, so later flights reset to that
    /// first pose.
    /// </summary>
    private bool mIsInit = false;

    public Vector3 mSrcPos
    {
        set;
        get;
    }

	void Awake () {
	}

    void OnDisable()
    {
        if (PreLoadController.Instance != null)
        {
            Transform _parent = transform.parent;
            // When PreLoadController exists, position is restored only for objects whose direct
            // parent is not a TrackPiece. Rotation and scale are restored in every case.
            if (_parent != null && _parent.GetComponent<TrackPiece>() == null)
            {
                transform.localPosition = mSrcPos;
            }
        }
        else
        {
            transform.localPosition = mSrcPos;
        }
        transform.localRotation = originRotation;
        transform.localScale = originScale;
        mFlyTime = 0;
    }

    private GameObject GetParentTrackPieceRoot(Transform trans)
    {
        if (trans.parent != null && trans.parent.GetComponent<TrackPiece>() != null)
        {
            return trans.parent.gameObject;
        }
        return GetParentTrackPieceRoot(trans.parent);
    }

    public void StartFly(Vector3 dir, float srcSped, Vector3 _centerOffSet)
    {
        if (!mIsInit)
        {
            originRotation = transform.localRotation;
            originScale = transform.localScale;
            mSrcPos = transform.localPosition;

            mIsInit = true;
        }
        mFlyTime = g_FlyTime;
        // Peak speed is the caller's speed plus 50; because mFlyTime is 1 here, speedMinusAxis
        // equals that peak.
        mSpeed = srcSped + 50;
        // The direction is weighted 60 times, with random x jitter of ±5 and a lift of 15, before
        // normalizing. A forward dir of (0,0,1) becomes about (0,15,60), roughly 14 degrees
        // upward.
        mFlyDir = dir * 60 + new Vector3(Random.Range(-5f, 5f), 15, 0f);
        mFlyDir = mFlyDir.normalized;
        centerOffSet = _centerOffSet;
        speedMinusAxis = mSpeed / mFlyTime;

        scaleOffSpeed = originScale / mFlyTime;

        _scale = originScale;
    }

    void Update()
    {
        if (!GameController.SharedInstance.IsGameStarted || GameController.SharedInstance.IsPaused)
        {
            return;
        }
        
        if (mFlyTime > 0)
        {
            
            mFlyTime -= Time.deltaTime;

            // v runs from 1 down to 0 over the flight and drives both speed and scale.
            float v = mFlyTime / g_FlyTime;
            mSpeed = v * speedMinusAxis;

            // Vertical motion is halved relative to the other axes.
            Vector3 _offSet = new Vector3(mFlyDir.x * mSpeed, mFlyDir.y * mSpeed * 0.5f, mFlyDir.z * mSpeed);

            // Turns 10 degrees per frame about a point at centerOffSet in the object's local
            // space.
            transform.RotateAround(transform.TransformPoint(centerOffSet), new Vector3(1, 0.3f, 0.5f), 10);
            transform.position += _offSet * Time.deltaTime;

            // Scale is v times the original scale, so halfway through the flight the object is
            // half size.
            _scale = v * scaleOffSpeed;

            transform.localScale = _scale;
            // Once mFlyTime runs out, v drops to zero or below, so the scale check deactivates the
            // object and OnDisable restores it.
            if (_scale.x <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
