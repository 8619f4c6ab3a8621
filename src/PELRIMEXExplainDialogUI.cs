/*
 * Shows and hides a static explanation dialog. OpenMainUI activates it and plays the window sound.
 * The close and yes buttons share one handler that calls CloseMainUI, which deactivates the dialog
 * and plays the same sound.
 */
using UnityEngine;

public class PELRIMEXExplainDialogUI : MonoBehaviour {


	public GameObject mCloseButton;
	public GameObject mYesButton;
	public UILabel mStaticLable;


	void Start () 
	{
		addUIEventListener();
	}

	void addUIEventListener()
	{
		UIEventListener.Get(mCloseButton).onClick += OnClickCloseButton;
		UIEventListener.Get(mYesButton).onClick += OnClickCloseButton;
	}

	public void OpenMainUI()
	{
		NGUITools.SetActive(this.gameObject, true);
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Window_Open_Close, false);
	}

	public void CloseMainUI()
	{
		NGUITools.SetActive(this.gameObject, false);
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Window_Open_Close, false);
	}

	private void OnClickCloseButton(GameObject go)
	{
		CloseMainUI();
	}



}
