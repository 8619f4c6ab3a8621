// Stand-in for NGUI: UIWidget, the base of labels, sprites and textures. It draws nothing and keeps what it would show.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [HideInInspector][SerializeField] protected Color mColor = Color.white;
    [HideInInspector][SerializeField] protected Pivot mPivot = Pivot.Center;
    [HideInInspector][SerializeField] protected int mWidth = 100;
    [HideInInspector][SerializeField] protected int mHeight = 100;
    [HideInInspector][SerializeField] protected int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    // As in NGUI, a widget is never narrower or lower than 2 units.
    public int width { get { return mWidth; } set { mWidth = value < 2 ? 2 : value; } }

    public int height { get { return mHeight; } set { mHeight = value < 2 ? 2 : value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    // The four corners in world space: bottom-left, top-left, top-right, bottom-right, placed by the pivot.
    internal Vector3[] worldCorners
    {
        get
        {
            Vector2 offset = NGUIMath.GetPivotOffset(mPivot);
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }

    // Sizing to the source image needs the image; there is none here, so the size stays as it is.
    public virtual void MakePixelPerfect() { }
}
