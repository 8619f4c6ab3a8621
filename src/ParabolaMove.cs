using UnityEngine;

/// <summary>
/// Throws its object along a parabola: forward at mSpeed, up from where it starts until its height
/// reaches mMaxY (the apex, in world y), then down under gravity back to the starting height, where
/// it stops and disables itself. The flight starts on the first Update after the component is
/// enabled, so the caller can place the object and set mMaxY right after enabling it.
/// </summary>
public class ParabolaMove : MonoBehaviour
{
    public float mMaxY;
    public float mSpeed = 3f;
    public float mGravity = 9.8f;

    private bool mFlying = false;
    private float mStartY;
    private float mVelocityY;
    private float mTime;

    void OnEnable()
    {
        mFlying = false;
    }

    void Update()
    {
        if (GameController.SharedInstance != null && GameController.SharedInstance.IsPaused)
        {
            return;
        }

        Vector3 pos = transform.position;
        if (!mFlying)
        {
            // Upward speed that just reaches the apex: v = sqrt(2 * g * h).
            mFlying = true;
            mStartY = pos.y;
            mVelocityY = (float)System.Math.Sqrt(2f * mGravity * Mathf.Max(0f, mMaxY - mStartY));
            mTime = 0f;
        }

        // Height from the flight time: y = y0 + v*t - g*t*t/2.
        mTime += Time.deltaTime;
        pos += transform.forward * mSpeed * Time.deltaTime;
        pos.y = mStartY + mVelocityY * mTime - 0.5f * mGravity * mTime * mTime;

        if (mTime * mGravity >= 2f * mVelocityY)
        {
            pos.y = mStartY;
            transform.position = pos;
            enabled = false;
            return;
        }
        transform.position = pos;
    }
}
