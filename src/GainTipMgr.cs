using UnityEngine;

/// <summary>
/// Empty component; it has no behaviour of its own.
/// </summary>
public class GainTipMgr : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
