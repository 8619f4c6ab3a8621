using UnityEngine;

/// <summary>
/// Draws the renderer of its object in one flat colour (black by default), the dark figure of an
/// enemy running in from behind. Start is public because a pooled enemy calls it again after its
/// Reset has swapped the shared material.
/// </summary>
public class RenderBlack : MonoBehaviour
{
    public Color mColor = Color.black;

    public void Start()
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null)
        {
            // material makes the renderer's own copy, so the shared material keeps its colour.
            r.material.color = mColor;
        }
    }
}
