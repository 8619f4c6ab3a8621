using UnityEngine;

public class RotateSelf : MonoBehaviour
{
	[SerializeField] private float speed =10;
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Spins around Z by speed degrees per second, independent of frame rate.
		transform.Rotate(new Vector3(0,0,speed*Time.deltaTime));
	}
}
