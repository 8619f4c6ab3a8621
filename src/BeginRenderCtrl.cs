/*
 * Forwards this renderer's visibility callbacks to GoReceiver as messages of the same name;
 * nothing is sent when no receiver is set, and the receiver need not handle them.
 */
using UnityEngine;

public class BeginRenderCtrl : MonoBehaviour {

    public GameObject GoReceiver;

	// Use this for initialization
	void Start () {
	
	}

    void OnBecameVisible()
    {
        if (GoReceiver != null)
            GoReceiver.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
    }

    void OnBecameInvisible()
    {
        if (GoReceiver != null)
            GoReceiver.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
    }
}
