/*
 * Moves its object at a constant per-second velocity. It destroys the object once the label's
 * local x drops below minus half the panel view width minus half the label width, or whenever the
 * component is disabled.
 */
using UnityEngine;

public class MoveUtil : MonoBehaviour {

	public Vector3 speed;
	public UIPanel panel;
	public UILabel label;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (speed * Time.deltaTime);
		if(isOutside())
		{
			Destroy(gameObject);
		}
	}

	public bool isInside()
	{
		return label.transform.localPosition.x < panel.GetViewSize ().x * 0.5f - label.width * 0.5f;
	}

	public bool isOutside()
	{
		return label.transform.localPosition.x < -panel.GetViewSize ().x * 0.5f - label.width * 0.5f;
	}

	void OnDisable()
	{
		Destroy (gameObject);
	}
}
