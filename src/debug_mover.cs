using UnityEngine;

public class debug_mover : MonoBehaviour {
	public float speed = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Moves along local forward at speed units per second, independent of frame rate.
		transform.Translate (Vector3.forward * speed * Time.deltaTime);

	}
}
