/*
 * Hooks every button in btns so that a click on any of them opens the same fixed OK dialog.
 */
using UnityEngine;

public class PvPTypeMgr : MonoBehaviour {

    public GameObject[] btns;

	// Use this for initialization
	void Start () {
        foreach (GameObject btn in btns)
        {
            UIEventListener.Get(btn).onClick  += OnClickType;
        }
	}

    void OnClickType(GameObject btn)
    {

        CommonDialogMgr.Instance.OkUI("敬请期待！",0);
    }
	
}
