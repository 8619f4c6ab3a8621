/*
 * Forwards NGUI press, drag and scroll events on this object to a DraggableCamera; if none is set
 * in the inspector, Start takes the one on the scene object named WorldMapCamera.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag Camera")]
public class DragCamera : MonoBehaviour
{
    public DraggableCamera draggableCamera;

  
    void Awake()
    {
       
    }

    // Use this for initialization
    void Start()
    {
        Debug.LogError("+++++++++++++++++++++++ DragCamera Start ++++++++++++++++++++");
        if (draggableCamera == null)
        {
            draggableCamera = GameObject.Find("WorldMapCamera").GetComponent<DraggableCamera>();
        }
    }

	void OnPress (bool isPressed)
	{
		// Events are dropped while this component is disabled, its object is inactive, or no
		// camera was found.
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
			draggableCamera.Press(isPressed);
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
			draggableCamera.Drag(delta);
	}

	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
			draggableCamera.Scroll(delta);
	}
}
