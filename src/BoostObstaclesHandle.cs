/*
 * Runs the assigned obstacle detection once, on the first Update after Awake, or logs a message
 * when none was assigned.
 */
using UnityEngine;

public class BoostObstaclesHandle : MonoBehaviour {
	bool bInited;
	ObstacleDection _obsdection;
	/// <summary>
	/// Must be set before the first Update, because a value assigned later is never used.
	/// </summary>
	public ObstacleDection obstacleDection{
		set{
			_obsdection = value;
		}
	}
	
	void Awake(){
		bInited = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!bInited)
		{
			bInited = true;
			if(_obsdection != null)
			{
				_obsdection.ExcuteObstacleDection();
			}
			else
			{
				Debug.Log("BoostObstaclesHandle's parent should have a ObstacleDection script.");
			}
		}
	}
}
