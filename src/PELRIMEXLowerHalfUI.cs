/*
 * Shows a scrollable list of prewar prop entries using a pool of item views that grows when
 * needed. Both refresh methods walk their data source and open one pooled item for each shown
 * entry, in order. A new item is created from a resource prefab only when the pool runs out. Any
 * leftover items are then closed, so only the current entries stay visible.
 */
using UnityEngine;
using System.Collections.Generic;


public class PELRIMEXLowerHalfUI: MonoBehaviour {

	private const string g_ItemPath = "UI/PELRIMEXPrewarPropsItem";

	private const float g_ItemOffsetY = -150f;

	public UIScrollView mDragPanel;

	public Transform   mItemRoot;

	/// <summary>
	/// Pool of created items in display order. Index n is reused for the n-th shown entry, and its
	/// position in this list also fixes its vertical slot.
	/// </summary>
	private List<PELRIMEXPrewarPropsItem> mPELRIMEXPrewarPropsItem = new List<PELRIMEXPrewarPropsItem>();


	void Start () {

	}



	/// <summary>
	/// 刷新UI
	/// </summary>
	public void UpdataLowerHalfUI(bool bReposition = false, PrewarProps_State prewarProps_State = PrewarProps_State.PrewarProps_State_EndLess) {

		gameObject.SetActive(true);

		if (bReposition == true) {
			mDragPanel.ResetPosition();
		}

		PlayerStats playerInfo = GameProfile.SharedInstance.Player;
		
		if (playerInfo != null) {

			List<PrewarPropsData> tempData = playerInfo.mPrewarPropsDataMgr.PrewarPropsListData;

			int nCount = 0;

			PELRIMEXPrewarPropsItem tempPrewar = null;

			for (int i = 0; i < tempData.Count; i++) {

				// Seat 3 entries show in every state. Any other entry shows only when its seat
				// equals the state's integer value.
				if (tempData[i].configData.mShowSeat == 3 || (int)prewarProps_State == tempData[i].configData.mShowSeat) {

					tempPrewar = nCount >= mPELRIMEXPrewarPropsItem.Count ? InstanceItem() : mPELRIMEXPrewarPropsItem[nCount];

					tempPrewar.OpenPrewarPropsItem(tempData[i]);

					nCount++;
				}
			}

			// Carries on from the number of items opened and closes the surplus. For example, with
			// 4 pooled items and 2 shown, indices 2 and 3 are closed.
			for (; nCount < mPELRIMEXPrewarPropsItem.Count; nCount++) {
				mPELRIMEXPrewarPropsItem[nCount].ClosePrewarPropsItem();
			}
		}
	}

	public void UpdataUpperHalfUI() {

		gameObject.SetActive(true);

		mDragPanel.ResetPosition();
		
		List<PropBaseData> tempData = PropDataMgr.Instance.mListPropBaseData;

		int         i = 0;

		PELRIMEXPrewarPropsItem tempPrewar = null;

		for (; i < tempData.Count; i++) {

			// Unlike the lower-half refresh, every prop base entry is shown, with no seat filter.
			tempPrewar = i >= mPELRIMEXPrewarPropsItem.Count ? InstanceItem() : mPELRIMEXPrewarPropsItem[i];

			tempPrewar.OpenPropsItem(tempData[i]);
		}

		for (; i < mPELRIMEXPrewarPropsItem.Count; i++) {
			
			mPELRIMEXPrewarPropsItem[i].ClosePrewarPropsItem();
		}
	}

	private PELRIMEXPrewarPropsItem InstanceItem() {

		GameObject tempItem = Instantiate(Resources.Load(g_ItemPath)) as GameObject;

		tempItem.transform.parent   = mItemRoot;

		// The position uses the pool count before this item is added, so items stack 150 units
		// apart. The third item (Count 2) sits at y = -300.
		tempItem.transform.localPosition = new Vector3 (0, mPELRIMEXPrewarPropsItem.Count * g_ItemOffsetY, 0);
		
		tempItem.transform.localRotation = Quaternion.identity;
		
		tempItem.transform.localScale    = Vector3.one;

		PELRIMEXPrewarPropsItem perWarItem = tempItem.GetComponent<PELRIMEXPrewarPropsItem>();

		if (perWarItem == null) {
			Debug.LogError ("not find item path = " + g_ItemPath);
			return null;
		}
		mPELRIMEXPrewarPropsItem.Add(perWarItem);

		return perWarItem;
	}
}
