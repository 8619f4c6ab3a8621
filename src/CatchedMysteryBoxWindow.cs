/*
 * Loads the caught-mystery-box dialog through UIDialogMgr the first time Instance is read, then
 * passes Open and the close callback on to its MysteryBoxUIPanel. Both calls do nothing when that
 * panel reference is unset.
 */
using UnityEngine;

public class CatchedMysteryBoxWindow : MonoBehaviour {
	#region variable
	[SerializeField]
	private MysteryBoxUIPanel mUIPanel;
	#endregion

	#region singleton
	private static CatchedMysteryBoxWindow instance = null;
	public static CatchedMysteryBoxWindow Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_CatchedMysteryBoxWindow);
				instance = obj.GetComponent<CatchedMysteryBoxWindow>();
			}
			return instance;
		}
	}
	void Start () {
		if(mUIPanel != null){
		}
	}
	#endregion

	#region api
	public void Open(){
		if(mUIPanel != null){
			mUIPanel.Open();
		}
	}
	public void SetCloseCallBack(System.Action m){
		if(mUIPanel != null){
			mUIPanel.closeCallBack = m;
		}
	}
	#endregion
}
