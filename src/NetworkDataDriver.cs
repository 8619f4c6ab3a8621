/*
 * Starts two server requests when its object loads: server time data in Awake, then limit
 * character data in Start.
 */
using UnityEngine;
using MiniJSON;

public class NetworkDataDriver : MonoBehaviour
{
    void Awake()
    {
        PlayerInfoNetwork.Instance.LoadServerTimeData();
    }

	// Use this for initialization
	void Start () 
    {
        LimitCharacterController.Instance.AskServerData();
	}
}
