/*
 * Nickname dialog. Ok saves the trimmed label text as the player's nickname, serializes the
 * profile and closes; Close only hides it. Opening copies any stored nickname into the label.
 */
using UnityEngine;

public class WndNickNameUI : MonoBehaviour {
	//Button
	public GameObject CloseButton;
	public GameObject OkButton;
	public UILabel nickNameLable;
	// Use this for initialization
	void Start () {
		addUIEventListener();
	}
	
	private void addUIEventListener()
	{
		UIEventListener.Get(CloseButton).onClick+=OnClickCloseButton;
		UIEventListener.Get(OkButton).onClick+=OnClickOkButton;
	}
	
	private void OnClickCloseButton(GameObject go)
	{
		CloseWndNickNameUI();
	}
	
	private void OnClickOkButton(GameObject go)
	{
		string nickName = nickNameLable.text.Trim();
		// Empty text or the placeholder text counts as no input, so the dialog stays open and
		// nothing is saved.
		if(nickName == string.Empty || nickName.Length <=0 || nickName == "You can type here"){
			
			return;
		}
		else
		{
			GameProfile.SharedInstance.Player.nickName = nickName;
			
			GameProfile.SharedInstance.Serialize();
			
			CloseWndNickNameUI();
		}
		
	}
	
	public void OpenWndNickNameUI()
	{
        NGUITools.SetActive(this.gameObject, true);
        if (nickNameLable != null) {

            string nickName = GameProfile.SharedInstance.Player.nickName;
            // An empty stored nickname leaves the label untouched, so its current or placeholder
            // text remains.
            if (nickName == string.Empty || nickName.Length <= 0)
            {
            }
            else
            {
                nickNameLable.text = GameProfile.SharedInstance.Player.nickName;
            }
            
        }
	}
	
	public void CloseWndNickNameUI()
	{
        NGUITools.SetActive(this.gameObject, false);
	}
}
