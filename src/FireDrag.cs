/*
 * Forwards drag and press events received on this object to the DragWorldMapModel found under the
 * scene object named "GameLevelManager 1".
 */
using UnityEngine;

public class FireDrag : MonoBehaviour {

    DragWorldMapModel dragWorldMap;

	/// <summary>
	/// The lookup happens once. If it fails, every later event only logs an error.
	/// </summary>
	void Start () {
        GameObject managerObject = GameObject.Find("GameLevelManager 1");
        if (managerObject != null) {
            dragWorldMap = managerObject.GetComponentInChildren<DragWorldMapModel>();
        }else {
            Debug.LogError("Can't find the GameObject named 'GameLevelManager 1' , please check out the prfab name !");
        }
	}

    void OnDrag(Vector2 delta) {
        if (dragWorldMap != null) {
            dragWorldMap.OnDrag(delta);
        }else {
            Debug.LogError("dragWorldMap is null !! ");
        }
    }

    void OnPress(bool isPress) {
        if (dragWorldMap != null) {
            dragWorldMap.OnPress(isPress);
        } else {
            Debug.LogError("dragWorldMap is null !! ");
        }
    }
}
