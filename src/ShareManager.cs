/*
 * Captures the screen and hands the PNG bytes and a score-based message to one of three share
 * calls. Each Open method records the previous page and hides it. It chooses which decorations
 * (logo, panel, acPanel) are visible, starts a capture coroutine and sets curShareType. The
 * coroutine fills screenshot and bytes, shows the image in texture and reveals ui with a restarted
 * tween. ShareQQ, ShareWX and ShareWB post bytes, call OnClose, invoke onShare if set, then log a
 * ShareData record with SharePlatform 1, 2 or 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShareManager : MonoBehaviour
{
	private Texture2D screenshot;
	/// <summary>
	/// PNG of the latest capture; it stays null until a capture coroutine finishes, and the share
	/// methods pass whatever it holds.
	/// </summary>
	private byte[] bytes;
	
	public UITexture texture;
	public GameObject acPanel;
	public GameObject panel;
	public GameObject logo;
	public GameObject ui;
	public TweenTransform tween;
	/// <summary>
	/// Cached on first read of Instance; later reads reuse it.
	/// </summary>
	private static ShareManager instance;
	private GameObject preUI;
	public ShareAchievementPanel shareAchievementPanel;
	private Action onShare;
    private int score;
    /// <summary>
    /// Template whose {0} is replaced by score in ShareQQ and ShareWX; ShareWB does not use it.
    /// </summary>
    private string shareText = @"#奔跑吧兄弟手机游戏#我跑出了{0}分！超越成千上万人！根本停不下来！快来和跑男一起奔跑！";
	private ShareType curShareType;
	
	public static ShareManager Instance
	{
		get
		{
			if (null == instance)
			{
				// The first access loads the share dialog and takes its ShareManager component.
				GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_ShareUI);
				instance = go.GetComponent<ShareManager>();
			}
			return instance;
		}
	}
	
	public void Open(GameObject prePage)
	{	
        // The result flow reads the final total from the result screen, while OpenOnPause reads
        // the live player score; OpenOnAchievement leaves score at its previous value.
        score = LevelResultMainUI.Instance.toatalScore;
        onShare = null;
        preUI = prePage;
		NGUITools.SetActive(logo,false);
		NGUITools.SetActive(panel,true);
		NGUITools.SetActive(acPanel,false);
		// ui stays hidden until the capture finishes, so the share buttons are not in the image.
		NGUITools.SetActive(ui,false);
		// preUI is hidden so it is left out of the screenshot, and only OnClose shows it again.
		NGUITools.SetActive(preUI,false);
		StartCoroutine(GetCapture());
		
		curShareType = ShareType.ShareType_Result;
	}
	
	public void OpenOnPause(GameObject prePage)
	{
        score = GamePlayer.SharedInstance.Score;
        onShare = null;
        preUI = prePage;
		// The pause variant shows the logo in the capture instead of the result panel.
		NGUITools.SetActive(logo,true);
		NGUITools.SetActive(panel,false);
		NGUITools.SetActive(acPanel,false);
		NGUITools.SetActive(ui,false);
		NGUITools.SetActive(preUI,false);
		// The pause capture uses frame-end waits only, with no fixed delay.
		StartCoroutine(GetPauseCapture());
		
		curShareType = ShareType.ShareType_Pause;
	}
	
	public void OpenOnAchievement(GameObject prePage, int level, string iconName, string achievementName, string description, string evaluate, Action onShare = null)
	{
		// Only this entry point assigns a callback to onShare. Open and OpenOnPause clear it.
		this.onShare = onShare;
		shareAchievementPanel.SetValue(level, iconName, achievementName, description, evaluate);
		preUI = prePage;
		NGUITools.SetActive(logo,false);
		NGUITools.SetActive(panel,false);
		NGUITools.SetActive(acPanel,true);
		NGUITools.SetActive(ui,false);
		NGUITools.SetActive(preUI,false);
		StartCoroutine(GetCapture());
		
		curShareType = ShareType.ShareType_Achievement;
	}
	
	void sss()
	{
		StartCoroutine(GetCapture());
	}
	
	public void OnClose()
	{
		NGUITools.SetActive(ui,false);
		NGUITools.SetActive(logo,false);
		NGUITools.SetActive(panel,false);
		NGUITools.SetActive(acPanel,false);
		// Every decoration ends hidden, including ui, and only the page that opened the share view
		// comes back.
		NGUITools.SetActive(preUI,true);
	}
	
	public void ShareQQ()
	{
        SkyNet.sendQQImage( bytes, string.Format(shareText, score),"奔跑吧,兄弟!");
		OnClose();
		if(onShare != null)
		{
			onShare();
		}
		
		// Tracking record shared by all three share methods; only SharePlatform differs.
		HashtableHelp hash = new HashtableHelp();
		hash.Add("method", "ShareData");
		hash.Add("appkey", GameProfile.appkey);
        hash.Add("ShareType", (int)curShareType);
		hash.Add("SharePlatform", 1);

		DsTrack.mutableFlowNew(hash);
	}
	
	public void ShareWX()
	{
		SkyNet.sendWeixinImage(bytes,string.Format(shareText, score),"奔跑吧,兄弟!",2);
		OnClose();
		
		if(onShare != null)
		{
			onShare();
		}
		
		HashtableHelp hash = new HashtableHelp();
		hash.Add("method", "ShareData");
		hash.Add("appkey", GameProfile.appkey);
        hash.Add("ShareType", (int)curShareType);
		hash.Add("SharePlatform", 2);

		DsTrack.mutableFlowNew(hash);
	}
	
	public void ShareWB()
	{
		string[] types = {"score"};
		// types and msgs are parallel arrays; score 1234 gives the pair "score" and "1234".
		string[] msgs = {string.Empty + score};
		SkyNet.PostSnSMessageTemplete(types,msgs,bytes);
		OnClose();
		
		if(onShare != null)
		{
			onShare();
		}
		
		HashtableHelp hash = new HashtableHelp();
		hash.Add("method", "ShareData");
		hash.Add("appkey", GameProfile.appkey);
        hash.Add("ShareType", (int)curShareType);
		hash.Add("SharePlatform", 3);

		DsTrack.mutableFlowNew(hash);
	}
	
	IEnumerator GetCapture()
	{
        // A sex value of 0 waits 0.8 s; any other value waits 0.7 s.
        if (0 == GameProfile.SharedInstance.GetActivePlayerCharacterSex())
        {
            yield return new WaitForSeconds(0.8f); //等待界面出现再截图
        }
        else
        {
            yield return new WaitForSeconds(0.7f);//等待界面出现再截图
        }
		int width = Screen.width;
        int height = Screen.height;
        screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

        // ReadPixels must run after the frame has finished rendering, otherwise it can read an
        // incomplete image.
        yield return new WaitForEndOfFrame();

        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
        // Encoding happens before Compress, so bytes keep the full RGB24 pixels even though the
        // displayed texture is compressed afterwards.
        bytes = screenshot.EncodeToPNG();
        screenshot.Compress(false);
        screenshot.Apply();
		
		texture.mainTexture = screenshot;
		
		// panel and acPanel are shown only while capturing, so they appear in the image but not
		// over it.
		NGUITools.SetActive(panel,false);
		NGUITools.SetActive(acPanel,false);
		NGUITools.SetActive(ui,true);
		// Restarting from the beginning replays the tween on every capture.
		tween.ResetToBeginning();
        tween.enabled = true;
	}
	
	IEnumerator GetPauseCapture()
	{
		// The first wait lets the frame that hid preUI and showed logo finish before the texture
		// is created. The logo stays visible afterwards until OnClose.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
        int height = Screen.height;
        screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

        yield return new WaitForEndOfFrame();

        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
        bytes = screenshot.EncodeToPNG();
        screenshot.Compress(false);
        screenshot.Apply();
		
		texture.mainTexture = screenshot;
		NGUITools.SetActive(ui,true);
		tween.ResetToBeginning();
        tween.enabled = true;
	}
}
