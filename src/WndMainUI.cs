/*
 * A simple main panel. The complete button, wired in Start, opens the character-select screen and
 * then hides this panel. OnClickStartGameBtn enables the game camera and shadow camera before
 * handing over to GameController. Open and Close only toggle this GameObject.
 */
using UnityEngine;

public class WndMainUI : MonoBehaviour 
{
    public GameObject CompleteBtn;	//完成按钮

	// Use this for initialization
	void Start ()
    {
        //增加完成按钮的回调函数
        UIEventListener.Get(CompleteBtn).onClick += OnClickCompleteBtn;
	}
	
    /// <summary>
    /// 点击完成按钮
    /// </summary>
    /// <param name="go"></param>
    public void OnClickCompleteBtn(GameObject go)
    {
        // The next screen opens before this one is hidden; Instance loads that dialog if it isn't
        // loaded yet.
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();

        CloseWndMainUI();
    }

    /// <summary>
    /// 点击开始游戏按钮
    /// </summary>
    /// <param name="go"></param>
    void OnClickStartGameBtn(GameObject go)
    {
        if (GameCamera.SharedInstance != null)
        {
            GameCamera.SharedInstance.enabled = true;

            if (GamePlayer.SharedInstance != null && GamePlayer.SharedInstance.ShadowCamera != null)
                GamePlayer.SharedInstance.ShadowCamera.enabled = GameController.SharedInstance.projectedShadowsEnabled();
        }
        GameController.SharedInstance.OnPlayClickedUI();
        CloseWndMainUI();
    }

    /// <summary>
    /// 打开主界面
    /// </summary>
    public void OpenWndMainUI()
    {
		NGUITools.SetActive(this.gameObject,true);
    }

    /// <summary>
    /// 关闭主界面
    /// </summary>
    public void CloseWndMainUI()
    {        
		NGUITools.SetActive(this.gameObject,false);
    }
}
