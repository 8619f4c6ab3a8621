/*
 * Dialog that lists the items of one prize for a cumulative sign-in target. OpenMainUI sets the
 * header text and fetches the prize entries. It fills pooled icons in order, creating new ones
 * under mAwardItemRoot when the pool runs short, and then hides any pooled icons left over from a
 * larger earlier prize. Both buttons close the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXSignInAwardDialogUI : MonoBehaviour {

	private const string g_ItemPath = "UI/PELRIMEXAwardItem";
	private const float g_ItemOffsetX = 150;
	private const float g_ItemOffsetY = -120;

	public GameObject mCloseButton;
	public GameObject mYesButton;
	public UILabel mStaticLable;

	[SerializeField]
	private Transform mAwardItemRoot;
	/// <summary>
	/// Pool of icons that InstanceItem grows and later openings reuse; its current count also
	/// decides each new icon's grid position.
	/// </summary>
	private List<CommonIcon> mAwardItemList = new List<CommonIcon>();



	void Start () 
	{
		addUIEventListener();
	}

	void addUIEventListener()
	{
		UIEventListener.Get(mCloseButton).onClick += OnClickCloseButton;
		UIEventListener.Get(mYesButton).onClick += OnClickCloseButton;
	}

	public void OpenMainUI(int targetNum, int targetAward, bool isPreview)
	{
		NGUITools.SetActive(this.gameObject, true);
		AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Window_Open_Close, false);

		// Preview text states what the target would give; the other text congratulates the player
		// on reaching it.
		if (isPreview) 
		{
			mStaticLable.text = "累计签到 [fff000]" + targetNum + "[-] 次，可获取";
		} else {
			mStaticLable.text = "恭喜您已累计签到 [fff000]" + targetNum + "[-] 次，获得如下道具！";
		}

		List<PrizeShowData> tPrizeShowData = PrizeDataMgrMgr.Instance.GetPrizeInfo(targetAward);
		PrizeShowData tData = null;
		int tLength = tPrizeShowData.Count;
		int tItemLength = mAwardItemList.Count;
		int index = 0;
		CommonIcon tPELRIMEXAwardItem = null;
		for (; index < tLength; index++) 
		{
			if (index < mAwardItemList.Count)
			{
				tPELRIMEXAwardItem = mAwardItemList[index];
			}else{
				tPELRIMEXAwardItem = InstanceItem();
			}
			tData = tPrizeShowData[index];
			string tPrizeName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(tData.eGoodsType, tData.nGoodsId);
			tPELRIMEXAwardItem.OpenCommonIcon( tData.eGoodsType, tData.nGoodsId,tPrizeName+ "x" + tData.nGoodsNum);
		}
		// index carries over from the fill loop, so only icons past the current prize count are
		// hidden. With 5 pooled icons and 2 prizes, icons 2 to 4 are hidden.
		for (; index < tItemLength; index++) 
		{
			mAwardItemList[index].CloseCommonIcon();
		}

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


	private CommonIcon InstanceItem()
	{
		GameObject tGameObject = GameObject.Instantiate(Resources.Load(g_ItemPath)) as GameObject;
		tGameObject.transform.parent = mAwardItemRoot;
		// Lays icons out in rows of three. The icon at pool position 4 goes to (4 % 3 * 150, 4 / 3
		// * -120) = (150, -120).
		tGameObject.transform.localPosition = new Vector3(mAwardItemList.Count % 3 * g_ItemOffsetX, mAwardItemList.Count / 3 * g_ItemOffsetY, 0);
		tGameObject.transform.localRotation = Quaternion.identity;
		tGameObject.transform.localScale = Vector3.one;

		CommonIcon tPELRIMEXSignInAwardItem = tGameObject.GetComponent<CommonIcon>();
		if (tPELRIMEXSignInAwardItem == null) 
		{
			// When the component is missing, the new object stays under the root but is not
			// pooled, and null is returned.
			Debug.LogError("not find item path = " + g_ItemPath);
		}else{
			mAwardItemList.Add(tPELRIMEXSignInAwardItem);
		}

		return tPELRIMEXSignInAwardItem;
	}



}
