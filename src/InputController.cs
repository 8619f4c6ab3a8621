using UnityEngine;

/// <summary>
/// Turns the player's touches, mouse drags and arrow keys into swipes. A finger (or the held left
/// mouse button) that has gone SwipeDistance pixels from where it came down makes one swipe in the
/// main direction of its way; it makes no second swipe until it is lifted. Lifted before that, it
/// was a tap. Reset forgets the finger that is down, so what it does next is no swipe (a tap that
/// closed a tip is not game input).
/// </summary>
public class InputController
{
    public float SwipeDistance = 40f;

    private bool mIsTracking = false;
    private bool mHasSwiped = false;
    private int mFingerId = -1;
    private Vector2 mStartPosition;
    private int mResetFrame = -1;

    public void Reset()
    {
        mIsTracking = false;
        mResetFrame = Time.frameCount;
        mFingerId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
    }

    /// <summary>
    /// The swipe made this frame, or SwipeDir.None.
    /// </summary>
    public SwipeDir ReadSwipe()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            return SwipeDir.Left;
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            return SwipeDir.Right;
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            return SwipeDir.Up;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            return SwipeDir.Down;
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            bool lifted = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            // A finger seen for the first time starts where it was before its last move.
            if (touch.fingerId != mFingerId || (touch.phase == TouchPhase.Began && mResetFrame != Time.frameCount))
            {
                mFingerId = touch.fingerId;
                Begin(touch.position - touch.deltaPosition);
            }
            SwipeDir dir = Follow(touch.position);
            if (lifted)
            {
                mIsTracking = false;
                mFingerId = -1;
            }
            return dir;
        }
        mFingerId = -1;

        Vector2 mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        if (Input.GetMouseButtonDown(0) && mResetFrame != Time.frameCount)
        {
            Begin(mouse);
        }
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            SwipeDir dir = Follow(mouse);
            if (Input.GetMouseButtonUp(0))
            {
                mIsTracking = false;
            }
            return dir;
        }
        return SwipeDir.None;
    }

    private void Begin(Vector2 position)
    {
        mIsTracking = true;
        mHasSwiped = false;
        mStartPosition = position;
    }

    private SwipeDir Follow(Vector2 position)
    {
        if (!mIsTracking || mHasSwiped)
        {
            return SwipeDir.None;
        }
        Vector2 way = position - mStartPosition;
        if (way.magnitude < SwipeDistance)
        {
            return SwipeDir.None;
        }
        mHasSwiped = true;
        if (Mathf.Abs(way.x) >= Mathf.Abs(way.y))
        {
            return way.x < 0f ? SwipeDir.Left : SwipeDir.Right;
        }
        return way.y < 0f ? SwipeDir.Down : SwipeDir.Up;
    }
}
