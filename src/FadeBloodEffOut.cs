/*
 * Hides its GameObject 2 seconds after each enable. Re-enabling restarts the timer.
 */
using UnityEngine;

public class FadeBloodEffOut : MonoBehaviour {

	void OnEnable()
	{
		if(IsInvoking("Close"))
		{
			CancelInvoke("Close");
		}
		Invoke("Close",2.0f);
	}

	private void Close()
	{
		gameObject.SetActive(false);
	}

}
