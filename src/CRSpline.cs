using UnityEngine;

/// <summary>
/// Catmull-Rom spline through pts[1] .. pts[length - 2]; pts[0] and pts[length - 1] only shape
/// the ends. Callers may swap pts and length to reuse one spline.
/// </summary>
public class CRSpline
{
    public Vector3[] pts;
    public int length;

    public CRSpline(ref Vector3[] pts, int length)
    {
        this.pts = pts;
        this.length = length;
    }

    /// <summary>
    /// The point at t (0 the first inner point, 1 the last), each span taking an equal share of t.
    /// </summary>
    public Vector3 Interp(float t)
    {
        int sections = length - 3;
        int current = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - current;
        Vector3 a = pts[current];
        Vector3 b = pts[current + 1];
        Vector3 c = pts[current + 2];
        Vector3 d = pts[current + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }
}
