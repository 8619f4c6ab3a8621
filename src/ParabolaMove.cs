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
            mVelocityY = Mathf.Sqrt(2f * mGravity * Mathf.Max(0f, mMaxY - mStartY));
        }

        pos += transform.forward * mSpeed * Time.deltaTime;
        pos.y += mVelocityY * Time.deltaTime;
        mVelocityY -= mGravity * Time.deltaTime;

        if (mVelocityY < 0f && pos.y <= mStartY)
        {
            pos.y = mStartY;
            transform.position = pos;
            enabled = false;
            return;
        }
        transform.position = pos;
    }
}
