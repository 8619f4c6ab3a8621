using UnityEngine;

public class Hide : MonoBehaviour 
{
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Destroys its GameObject on the first frame it is active.
		Destroy(gameObject);
	}
}
