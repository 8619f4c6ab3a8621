/*
 * Background panel of the world map. Its close button resets level state, switches to endless play
 * mode and returns to character select. The button is ignored while the drag tutorial gate is on
 * or a map tween is running.
 */
using UnityEngine;

public class WorldMapBgUI : MonoBehaviour {

    public GameObject CloseBtn;

	void Start () {
        UIEventListener.Get(CloseBtn).onClick += OnClickCloseBtn;
	}

    void OnClickCloseBtn(GameObject go) {

        if (DragMapTips.bCanMapDrag || DragWorldMapModel.IsAutoDraging) {
            return;
        }
        GameLevelMgr.SharedInstance.ResetState();
        GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Endless;
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        // Back from the shop returns to character select.
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
        CloseUI();
    }

    public void OpenBackGroundUI() {
        // Character select is closed before the map background is shown.
        WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(true);
        gameObject.SetActive(true);
    }

    public void CloseUI() { 
        gameObject.SetActive(false);
    }
}
