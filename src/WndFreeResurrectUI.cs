/*
 * Plays the free-revive popup. It opens a guide tip and places an icon over the player's screen
 * position. The icon grows in, waits one second and shrinks away, each step chained by iTween
 * oncomplete callbacks on this object. Then it restores the in-game UI and colliders, plays the
 * success effect at the icon, closes the window and calls FightSuccess.
 */
using UnityEngine;

public class WndFreeResurrectUI : MonoBehaviour
{

    //按键
    public GameObject mFreeResurrectObj;

    /// <summary>
    /// 打开UI窗口
    /// </summary>
    public void OpenWndFreeResurrectUI()
    {
        gameObject.SetActive(true);
        FreeResurrectAnimation();

        IngameUIMgr.Instance.ClearGuidTipDate();
        IngameUIMgr.Instance.OpenGuidTipUI(7001, "备用饮料", "阿明使用自备的R饮料,立即补充50%的体力!");
    }
    /// <summary>
    /// 关闭UI窗口
    /// </summary>
    public void CloseWndFreeResurrectUI()
    {
        gameObject.SetActive(false);
    }


    public bool GetIsActive()
    {
        return gameObject.active;
    }

	private void FreeResurrectAnimation()
	{
		// Projects the Bip01 bone to screen space with the game camera, then back into world space
		// with the UI camera, so the icon sits over the character; z is set to zero to keep it on
		// the UI plane.
		Transform playerObj = AssetMgr.Instance.GetTransObj("Bip01", GamePlayer.SharedInstance.CachedTransform);
		Vector3 playerGamePos = playerObj.position;
		Vector3 playerScreenPos = GameCamera.SharedInstance.mMainCamera.WorldToScreenPoint(playerGamePos);
		Vector3 playerUIPos = UIDialogMgr.Instance.mUICamer.ScreenToWorldPoint(playerScreenPos);
		playerUIPos.z = 0.0f;
		mFreeResurrectObj.transform.position = playerUIPos;

		mFreeResurrectObj.transform.localScale = Vector3.one * 0.0001f;
		iTween.ScaleTo(mFreeResurrectObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "FadeInFinsh", "oncompletetarget", this.gameObject));
	}

	void FadeInFinsh()
	{
		iTween.ScaleTo(mFreeResurrectObj, iTween.Hash("scale", Vector3.one * 0.0001f, "delay", 1.0f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeOutFinsh", "oncompletetarget", this.gameObject));
	}
    void FadeOutFinsh()
    {
        IngameUIMgr.Instance.OpenIngameMainUI(false);
		IngameUIMgr.Instance.ControlCollider(true);
		IngameUIMgr.Instance.ShowReurrectSuccessEffect(mFreeResurrectObj.transform.position, false);
        CloseWndFreeResurrectUI();
        GamePlayer.SharedInstance.FightSuccess();
    }
}
