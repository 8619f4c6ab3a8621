/*
 * Form for a name, phone and address, which it posts with the server UID to the user-info
 * endpoint. Opening fills the fields from the saved profile and sends a probe post with empty
 * fields; only a failed (null) reply matters, and it closes the form. Upload checks the three
 * fields in order and stops at the first bad one with a dialog. On error code 0 it saves the
 * entered values to the profile.
 */
using UnityEngine;
using System.Collections;

public class UserMessageUI : MonoBehaviour {
    public GameObject closeBtn;
    public GameObject uploadBtn;
    public GameObject contact;
    public UILabel name;
    public UILabel phone;
    public UILabel address;
    
    private string userMessageUploadUrl = GlobalConfig.SERVER_URL+"user/userinfo";

    void Start() {
        UIEventListener.Get(closeBtn).onClick += CloseUserMessageUI;
        UIEventListener.Get(uploadBtn).onClick += UploadUserMessage;
	
        // The contact button is optional and is hooked only if assigned.
        if(contact != null) {
            UIEventListener.Get(contact).onClick += OnClickContact;
        }
    }
		private void OnClickContact(GameObject go)
		{
			SkyNet.CallPhoneNum("4000000000");
		}
    void UploadUserMessage(GameObject go) {
		if(!IsValidName(name.text))
		{
			CommonDialogMgr.Instance.OkUI("请输入你的名字！", 0);
			return;
		}
	        if (!IsValidPhone(phone.text))
		{
			CommonDialogMgr.Instance.OkUI("电话号码格式不正确！", 0);
			return;
		}
		if(!IsValidAddress(address.text))
		{
			CommonDialogMgr.Instance.OkUI("请输入你的地址！", 0);
			return;
		}
		Hashtable hashTable = new Hashtable();
		hashTable.Add("name", name.text);
		hashTable.Add("phone", phone.text);
		hashTable.Add("address", address.text);
		hashTable.Add("uid", GameProfile.SharedInstance.serverUID);
		DatacontrollerMgr.shareInstance().PostMessage(userMessageUploadUrl,DelegateUserMessageData,hashTable);
    }
	/// <summary>
	/// A null table means the request failed. Otherwise error_code picks the message, with 0 as
	/// success.
	/// </summary>
	private void DelegateUserMessageData(Hashtable ht)
	{
		if (ht == null) {
			CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！", 0);
		} else {
			int errorCode = int.Parse(ht["error_code"].ToString());
			if (errorCode == 0) {
				CommonDialogMgr.Instance.OkUI("用户数据上传成功！", 0);
				CloseUserMessageUI(null);
				GameProfile.SharedInstance.userName = name.text;
				GameProfile.SharedInstance.userPhone = phone.text;
				GameProfile.SharedInstance.userAddress = address.text;
				GameProfile.SharedInstance.Serialize();

			}else if (errorCode == 10000)
			{
				CommonDialogMgr.Instance.OkUI("数据无效,请重新上传！", 0);
			}else if (errorCode == 11006)
			{
				CommonDialogMgr.Instance.OkUI("输入包含敏感字,请重新输入！", 0);
			} else {
				CommonDialogMgr.Instance.OkUI("上传失败，请稍后重试！", 0);
			}
		}
	}
    
    public void CloseUserMessageUI(GameObject go) {
        gameObject.SetActive(false);
    }

    public void OpenUserMessageUI() {
        gameObject.SetActive(true);

		// Empty profile fields leave the label's current text in place.
		if (!string.IsNullOrEmpty (GameProfile.SharedInstance.userName))
		{
			name.text = GameProfile.SharedInstance.userName;
		}
		if (!string.IsNullOrEmpty (GameProfile.SharedInstance.userPhone))
		{
			phone.text = GameProfile.SharedInstance.userPhone;
		}
		if (!string.IsNullOrEmpty (GameProfile.SharedInstance.userAddress))
		{
			address.text = GameProfile.SharedInstance.userAddress;
		}
		CheckNetworkState();
    }
	private bool IsValidName(string stringName)
	{
		bool ret = true;
		// Text still holding the input prompt counts as empty.
		if ((stringName.Length <= 0)||stringName.Contains("点击输入你的名字"))
		{
			ret = false;
		}
		
		return ret;
	}
	private bool IsValidPhone(string stringPhone)
	{
		// Accepts an 11-digit mobile number starting with 1 then 3–9, e.g. 13812345678. Also
		// accepts a 7–8 digit number with an optional 3–4 digit area code and hyphen, e.g.
		// 010-12345678.
		bool ret = System.Text.RegularExpressions.Regex.IsMatch(stringPhone, @"^1[3-9]\d{9}$")||System.Text.RegularExpressions.Regex.IsMatch(stringPhone, @"^(\d{3,4}-)?\d{7,8}$");
		if (stringPhone.Length <= 0)
		{
			ret = false;
		}
		
		return ret;
	}
	private bool IsValidAddress(string stringAddress)
	{
		bool ret = true;
		if ((stringAddress.Length <= 0)||stringAddress.Contains("点击输入你的地址"))
		{
			ret = false;
		}
		
		return ret;
	}
	private void CheckNetworkState()
	{
		Hashtable hashTable = new Hashtable();
		hashTable.Add("name", string.Empty);
		hashTable.Add("phone", string.Empty);
		hashTable.Add("address", string.Empty);
		hashTable.Add("uid", GameProfile.SharedInstance.serverUID);
		DatacontrollerMgr.shareInstance().PostMessage(userMessageUploadUrl,DelegateCheckNetworkState,hashTable);
	}
	/// <summary>
	/// Success replies are ignored; only a null reply shows the error and closes the form.
	/// </summary>
	private void DelegateCheckNetworkState(Hashtable ht)
	{
		if(ht == null){
			CommonDialogMgr.Instance.OkUI("网络异常，请稍后重试！", 0);
			CloseUserMessageUI(null);
		}
	}
}
