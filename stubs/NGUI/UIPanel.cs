// Stand-in for NGUI: UIPanel, the container that would draw its widgets; it keeps alpha, depth, render queue and clip region.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    [HideInInspector][SerializeField] float mAlpha = 1f;
    [HideInInspector][SerializeField] int mDepth = 0;
    // Centre (x, y) and size (z, w). Here a panel clips when its region has a size; an unclipped one sees the whole screen.
    [HideInInspector][SerializeField] Vector4 mClipRange = Vector4.zero;

    // As in NGUI, kept between 0 and 1.
    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    bool clipped { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (clipped) return new Vector4(mClipRange.x, mClipRange.y, size.x, size.y);
            return new Vector4(0f, 0f, size.x, size.y);
        }
    }

    public Vector2 GetViewSize()
    {
        if (clipped) return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }
}
