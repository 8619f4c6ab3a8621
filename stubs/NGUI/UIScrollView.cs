// Stand-in for NGUI: UIScrollView, a draggable clipped area. Nothing is measured or moved here; it keeps how far it is scrolled.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    // 0..1 on each axis: (0, 0) is the start (top left) of the content.
    Vector2 mDragAmount = Vector2.zero;

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
    }

    // Back to the start of the content.
    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
    }
}
