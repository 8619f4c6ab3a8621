using UnityEngine;

/// <summary>
/// The world map's camera (object "WorldMapCamera") that DragCamera steers: while pressed, a drag
/// moves the camera against the finger, scale pixels to units on each axis; the scroll wheel moves
/// it along y by scrollWheelFactor.
/// </summary>
public class DraggableCamera : MonoBehaviour
{
    public Vector2 scale = new Vector2(1f, 1f);
    public float scrollWheelFactor = 0f;

    private bool mPressed = false;

    public void Press(bool isPressed)
    {
        mPressed = isPressed;
    }

    public void Drag(Vector2 delta)
    {
        if (mPressed)
        {
            Move(new Vector3(-delta.x * scale.x, -delta.y * scale.y, 0f));
        }
    }

    public void Scroll(float delta)
    {
        Move(new Vector3(0f, -delta * scrollWheelFactor * scale.y, 0f));
    }

    void Move(Vector3 offset)
    {
        transform.localPosition += offset;
    }
}
