/*
 * Level task window that shows finished and unfinished counts, a progress bar, and a scrolling
 * list of task rows. Rows are pooled: existing ones are reused in order, more are created from a
 * prefab when the task list is longer, and extra rows are hidden. Each row gets
 * UpdataTollgateTaskItem as its callback, so claiming a reward re-sorts the tasks and redraws the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXTollgateTaskMainUI : MonoBehaviour
{
	private const string g_ItemPath = "UI/PELRIMEXTollgateTaskItem";

	//完成数变化
	public UILabel mFinishedLabel;
	//未完成数变化
	public UILabel mUnFinishedLabel;
	public UILabel mProgressLable;
	public UISlider mProgressSprite;
	//滑动item
	public UIScrollView mDraggablePanel;
	public Transform mDragRoot;

	//所有Item
	List<PELRIMEXTollgateTaskItem> mTollgateTaskItems = new List<PELRIMEXTollgateTaskItem>();

	/// <summary>
	/// Vertical spacing between rows, e.g. the third row (index 2) sits at y = -240.
	/// </summary>
	private const float offsetY = -120;
	/// <summary>
	/// Creates one row under the scroll root, placed by its index in the pool, and adds it to the
	/// pool. Returns null when the prefab lacks the row component.
	/// </summary>
	private PELRIMEXTollgateTaskItem InstanceItem()
	{
		GameObject tmpGO = GameObject.Instantiate(Resources.Load( g_ItemPath )) as GameObject;
		int idex = mTollgateTaskItems.Count;
		tmpGO.transform.parent = mDragRoot;
		tmpGO.transform.localPosition = new Vector3(0, idex * offsetY, 0);
		tmpGO.transform.localRotation = Quaternion.identity;
		tmpGO.transform.localScale = Vector3.one;

		PELRIMEXTollgateTaskItem cTollgateTaskItem = tmpGO.GetComponent<PELRIMEXTollgateTaskItem>();
		if(cTollgateTaskItem == null)
		{
			Debug.LogError("not find PELRIMEXTollgateTaskItem path = UI/PELRIMEXTollgateTaskItem");
			return null;
		}
		mTollgateTaskItems.Add(cTollgateTaskItem);
		return cTollgateTaskItem;
	}

	public void UpdataTollgateTaskItem()
	{
		PlayerStats player = GameProfile.SharedInstance.Player;
		if(player != null)
		{
			// The player's task list is sorted in place before the rows are bound, so row i always
			// shows the i-th task in the current order.
			player.mPELRIMEXTollgateTaskDataMgr.SortTaskData();
			List<TollgateTaskBaseData> tollgateTaskDatas = player.mPELRIMEXTollgateTaskDataMgr.TollgateTaskDatas;
			
			int i=0;
			PELRIMEXTollgateTaskItem tmpPELRIMEXTollgateTaskItem = null;
			for(; i<tollgateTaskDatas.Count; ++i)
			{
				if(i>=mTollgateTaskItems.Count)
				{
					tmpPELRIMEXTollgateTaskItem = InstanceItem();
				}
				else
				{
					tmpPELRIMEXTollgateTaskItem = mTollgateTaskItems[i];
				}
				tmpPELRIMEXTollgateTaskItem.OpenTollgateTaskItem(tollgateTaskDatas[i],UpdataTollgateTaskItem);
			}

			for(; i<mTollgateTaskItems.Count; ++i)
			{
				mTollgateTaskItems[i].CloseTollgateTaskItem();
			}
		}
	}

	public void OpenTollgateTaskMainUI()
	{
		// The window is activated before the update because UpdataTollgateTaskUI does nothing
		// while it is inactive.
		NGUITools.SetActive(gameObject, true);
		mDraggablePanel.ResetPosition();
		UpdataTollgateTaskUI();
		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false);
	}

	public void CloseTollgateTaskMainUI()
	{
		NGUITools.SetActive(gameObject, false);
		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false);
	}

	public void UpdataTollgateTaskUI()
	{
		if(!gameObject.activeSelf)
			return;

		PlayerStats player = GameProfile.SharedInstance.Player;
		if(player != null)
		{ 
			int finishedTaskNum = player.mPELRIMEXTollgateTaskDataMgr.GetFinishedTaskNum();
			int unFinishTaskNum = player.mPELRIMEXTollgateTaskDataMgr.GetUnFinishedTaskNum();

			mFinishedLabel.text = "已完成 "+"[fff000]"+finishedTaskNum+"[-]"+" 个";
			mUnFinishedLabel.text = "未完成 "+"[ff0000]"+unFinishTaskNum+"[-]"+" 个";

			// Progress is finished over total, e.g. 3 finished and 2 unfinished shows "3/5" and
			// sets the slider to 0.6.
			int total = finishedTaskNum+unFinishTaskNum;
			mProgressLable.text = (string.Empty)+finishedTaskNum+"/[fff000]"+total+"[-]";
			mProgressSprite.value = (float)finishedTaskNum/total;
		}

		UpdataTollgateTaskItem();
	}

	void Start()
	{

	}
}
