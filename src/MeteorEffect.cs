using UnityEngine;

public class MeteorEffect : MonoBehaviour {

	public GameObject toPosObject;

	/// <summary>
	/// 起始点
	/// </summary>
	private Vector3 startPos;
	
	/// <summary>
	/// 结束点
	/// </summary>
	private Vector3 endPos;

	/// <summary>
	/// 起始点到结束点的偏移
	/// </summary>
	private Vector3 _offset;

	public float speed = 10;

	// Use this for initialization
	void Start () {
		startPos = transform.localPosition;

		// The marker is reparented so its localPosition is in the same space as ours. Only endPos
		// is kept, and the marker is destroyed.
		toPosObject.transform.parent = transform.parent;

		endPos = toPosObject.transform.localPosition;

		Destroy (toPosObject);
	}
	
	// Update is called once per frame
	void Update () {
		float dis = Vector3.Distance(transform.localPosition, endPos);

		if(dis <= 0.001f)
		{

			transform.localPosition = startPos;
		}
		else
			transform.localPosition = Vector3.Lerp (transform.localPosition, endPos, speed * Time.deltaTime);
	}

	void OnDrawGizmos()
	{
		if(null != toPosObject)
			Gizmos.DrawLine (transform.position, toPosObject.transform.position);
	}
}
