/*
 * Copies the public sorting order onto this object's particle renderer every frame.
 */
using UnityEngine;

public class SetRenderQ : MonoBehaviour {
	[SerializeField]private ParticleSystem ps;
	public int sortingOrder;



	void Start()
	{
		ps = GetComponent<ParticleSystem>();
	}

	void Update()
	{

		// Reassigned each frame, so runtime changes to sortingOrder apply immediately.
		ps.renderer.sortingOrder = sortingOrder;
	
	}
}
