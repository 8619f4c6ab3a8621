/*
 * Shows the daily task window, with a countdown to the next refresh and a scrolling column of task
 * rows. Rows are pooled in mDayTaskItems and are created from a Resources prefab only when the
 * list outgrows the pool. Each new row is placed one offsetY step below the last.
 * UpdataDayTaskItem lays out the sorted unfinished tasks first, then the claimed ones, reusing
 * rows by position.
 */
using System.Collections.Generic;  
using System.Collections.Generic;
using UnityEngine;

public class DayTaskMainUI : MonoBehaviour {
    /// <summary>
    /// Vertical spacing between rows in the drag root's local units; row n sits at n times this
    /// value.
    /// </summary>
    private const float offsetY = -165;

    private const string g_TaskItemPath = "UI/DayTaskItem";

    //刷新时间倒计时
    public UILabel mResidueTimeLabel;

    public UIScrollView mDraggablePanel;

    public Transform mDragRoot;

    private List<DayTaskItem> mDayTaskItems = new List<DayTaskItem>();

    void Start() {

    }
	
	void Update ()
    {
        // When the controller has no refresh time, the label shows a prompt instead of a
        // countdown.
        if (GameController.SharedInstance.IsRefreshDayTime) {
            float useTime = GameController.SharedInstance.refreshDayTastTime;

            mResidueTimeLabel.text = "完成时限 [fff000]";
            float temptime = (useTime);
            // Splits the remaining seconds into hours, minutes and seconds. For example, 3725.8
            // gives 1, 2 and 5, shown as 01:02:05.
            int hour = (int)(temptime / 3600);
            int min = (int)((temptime % 3600) / 60);
            int sec = (int)(temptime % 60);
            mResidueTimeLabel.text += string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
            mResidueTimeLabel.text += "[-]";
        } else {
            mResidueTimeLabel.text = "[fff000]请联网更新数据[-]";
        }

	}

    /// <summary>
    /// The row index is read before the new row is added, so the row lands directly under the
    /// existing ones. Returns null when the prefab lacks a DayTaskItem.
    /// </summary>
    private DayTaskItem InstanceDayTaskItem() {
        GameObject ins = Instantiate(Resources.Load(g_TaskItemPath)) as GameObject;
        int index = mDayTaskItems.Count;
        // The parent is set before the local values, so position, rotation and scale are relative
        // to mDragRoot.
        ins.transform.parent = mDragRoot;
        ins.transform.localPosition = new Vector3(0, index * offsetY, 0);
        ins.transform.localRotation = Quaternion.identity;
        ins.transform.localScale = Vector3.one;

        DayTaskItem item = ins.GetComponent<DayTaskItem>();
        if (item == null) {
            Debug.LogError("not find DayTaskItem path = " + g_TaskItemPath);
            return null;
        }

        mDayTaskItems.Add(item);

        return item;
    }


    public void UpdataDayTaskItem() {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null) {
            // Sorting first puts the unfinished rows in state order, then in id order.
            player.mDayTaskDataMgr.SortUnFinshDatas();
            List<DayTaskBaseData> dataList = player.mDayTaskDataMgr.UnFinshDayTaskDatas;

            DayTaskItem item = null;
            int index = 0;
            eDayTaskBtnState state = eDayTaskBtnState.eDayTaskBtnState_Claimed;
            for (int i = 0; i < dataList.Count; ++i) {
                // A finished but unclaimed task gets an enabled claim button; a task in any other
                // state gets a disabled one.
                state = dataList[i].eTaskState == eDayTaskState.eDayTaskState_Finsh ?
                    eDayTaskBtnState.eDayTaskBtnState_Claimed : eDayTaskBtnState.eDayTaskBtnState_NotClaimed;
                item = (index < mDayTaskItems.Count) ? mDayTaskItems[index] : InstanceDayTaskItem();
                item.OpenDayTaskItem(dataList[i], state);

                ++index;
            }

            dataList = player.mDayTaskDataMgr.FinshDayTaskDatas;
            for (int i = 0; i < dataList.Count; ++i) {
                item = (index < mDayTaskItems.Count) ? mDayTaskItems[index] : InstanceDayTaskItem();
                item.OpenDayTaskItem(dataList[i], eDayTaskBtnState.eDayTaskBtnState_FinishClaimed);

                ++index;
            }
        }
    }

    public void OpenDayTaskMainUI() {
        NGUITools.SetActive(gameObject, true);
        mDraggablePanel.ResetPosition();
        UpdataDayTaskItem();
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }

    public void CloseDayTaskMainUI() {
        NGUITools.SetActive(gameObject, false);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }

    public void UpdataDayTaskUI() {
        // Skips the rebuild while the window is hidden; OpenDayTaskMainUI rebuilds the rows when
        // the window next opens.
        if (!this.gameObject.activeSelf) {
            return;
        }
        UpdataDayTaskItem();
    }
}
