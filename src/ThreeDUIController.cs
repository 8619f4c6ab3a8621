/*
 * Static access point for a MysteryBoxAnchorHandle assigned in the inspector. Awake stores the
 * latest instance in Instance, and each public method forwards to the handle, doing nothing when
 * it is unassigned.
 */
using UnityEngine;

public class ThreeDUIController : MonoBehaviour {

	private static ThreeDUIController _instance;

	[SerializeField]
	private MysteryBoxAnchorHandle mysterBoxHandle;

	[SerializeField]
	private Camera targetCamera;

	// Use this for initialization
	void Awake () {
		_instance = this;
	}

	public static ThreeDUIController Instance{
		get{
			return _instance;
		}
	}
	
	public void startToShowPrizeItem(CelebrationReward reward) {
		if (mysterBoxHandle != null) {
			mysterBoxHandle.startToShowPrizeItem (reward);
		}
	}

	public void ClearMysteryPrizeItem () {
		if (mysterBoxHandle != null) {
			mysterBoxHandle.ClearMysteryPrizeItem ();
		}
	}

    public void SpeedUpMovingGameObject() {
        if (mysterBoxHandle != null) {
            mysterBoxHandle.SpeedUpMovingGameObject();
        }
    }

}
