// Stand-in for NGUI: NGUIMath, the bounds of widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
    // Where the pivot sits in a widget: (0, 0) bottom left to (1, 1) top right.
    internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    // The bounds of the active, enabled widgets under `trans` (itself included), in its local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
        bool isSet = false;
        Vector3 vMin = Vector3.zero;
        Vector3 vMax = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (!w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 v = root.InverseTransformPoint(corner);
                if (!isSet)
                {
                    vMin = vMax = v;
                    isSet = true;
                    continue;
                }
                vMin = new Vector3(Mathf.Min(vMin.x, v.x), Mathf.Min(vMin.y, v.y), Mathf.Min(vMin.z, v.z));
                vMax = new Vector3(Mathf.Max(vMax.x, v.x), Mathf.Max(vMax.y, v.y), Mathf.Max(vMax.z, v.z));
            }
        }
        if (!isSet) return new Bounds(Vector3.zero, Vector3.zero);
        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }
}
