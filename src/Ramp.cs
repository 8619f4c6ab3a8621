/*
 * Holds a gradient as colour stops sorted by position and samples it. A new asset with no stops
 * gets white at 0 and black at 1, and the stops are re-sorted on enable and by UpdateRamp.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// By default ramp textures are white to black and smooth.
/// </summary>
[System.Serializable]
public class RampColor
{
    public Color color;
    public float position;
    public RampColor(Color color, float position)
    {
        this.color = color;
        this.position = position;
    }
}

public class Ramp : ScriptableObject
{
    public int size = 256;
    public bool blend = true;

    public List<RampColor> colors;

    void OnEnable()
    {
        if (colors == null)
        {
            colors = new List<RampColor>();
            colors.Add( new RampColor( Color.white, 0f ) );
            colors.Add( new RampColor( Color.black, 1f ) );
        }
        UpdateRamp();
    }

    public void UpdateRamp()
    {
        colors.Sort( delegate( RampColor A, RampColor B ) {
            return A.position.CompareTo( B.position );
        } );
    }

    /// <summary>
    /// Picks the last stop at or below p and the first stop above it, so it needs at least two
    /// stops in sorted order.
    /// </summary>
    public Color Sample( float p )
    {
        RampColor A = colors[0];
        RampColor B = colors[1];

        for (int i = 0; i < colors.Count; i++)
        {
            if (colors[i].position > p)
            {
                B = colors[i];
                break;
            }
            A = colors[i];
        }
        float u = Mathf.InverseLerp( A.position, B.position, p );
        if(!blend)
        {
            // With blending off, u comes from p itself: p = 0.7 gives u = 1, the upper stop's
            // colour.
            u = p>0.5f?1:0;
        }
        Color m = Color.Lerp( A.color, B.color, u );
        m.a = Mathf.Lerp( A.color.a, B.color.a, u );
        return m;
    }
}
