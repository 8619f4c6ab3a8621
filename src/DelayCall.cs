/*
 * Play waits delayTime seconds in a coroutine, then runs every delegate in eventDelegate in array
 * order.
 */
using UnityEngine;
using System.Collections;

public class DelayCall : MonoBehaviour {
	public float delayTime;
	public EventDelegate[] eventDelegate;
	public void Play(){
		StartCoroutine(call());
	}
	
	IEnumerator call(){
		yield return new WaitForSeconds(delayTime);
		foreach(EventDelegate ed in eventDelegate){
			ed.Execute();
		}
	}
}
