/*
 * Shows the player's achievement list in a scrollable panel and lets finished achievements be
 * claimed in bulk. Opening the window activates it, rebuilds the rows from the achievement
 * manager's unfinished and finished lists, and opens the award panel. Row objects are pooled in
 * mAchieveItems and reused on every rebuild, and new rows are created only when the pool runs
 * short. The bulk-claim handler claims through the manager, adds the returned score to the player,
 * refreshes this list, the award panel and the tips, and then saves the profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveMainUI : MonoBehaviour
{
    private const string g_AchieveItemPath = "UI/AchieveItem";
    /// <summary>
    /// Vertical step between rows: row n sits at y = n * -120, so the third row (index 2) is placed
    /// at -240.
    /// </summary>
    private const float offsetY = -120f;
    public AchieveAwardUI mAchieveAwardUI = null;
    public Transform mDragRoot = null;
    public GameObject mOneKeyObtainBtn;
    /// <summary>
    /// Pool of row components in display order; rows are never destroyed here, only closed when not
    /// needed.
    /// </summary>
    private List<AchieveItem> mAchieveItems = new List<AchieveItem>();


    void Start()
    {
    }

    private void OnClickOneKeyObtainBtn(GameObject go)
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            int nScore = 0;
            int count = player.mAchieveMgr.UnFinshAchieves.Count;
            List<AchievementData> prearmUps = player.mAchieveMgr.UnFinshAchieves;
            // Walks backwards because each claim removes the entry from this same list; entries
            // unlocked and appended during the loop sit above index i and are not claimed in this
            // pass.
            for (int i = count - 1; i >= 0; i--)
            {
                if (prearmUps[i].eState == eAchieveState.eAchieveState_Finsh)
                {
                    nScore += player.mAchieveMgr.ClainmedAchieve(prearmUps[i].nAchieveID) ;
                }
                    
            }
            player.nAchieveScore += nScore;
            UpdataAchieveuUI();
            mAchieveAwardUI.OpenAchieveAwardUI();
            PELRIMEXGoodyBagMgr.Instance.UpdateAchieveTips();
            GameProfile.SharedInstance.Serialize();
        }
    }

    AchieveItem InstanceAchieveItem()
    {
        GameObject newAchieveItem = Instantiate(Resources.Load(g_AchieveItemPath)) as GameObject;
        // The new row's index is the pool size before it is added, and that index also fixes its y
        // position.
        int index = mAchieveItems.Count;
        newAchieveItem.transform.parent = this.mDragRoot;
        newAchieveItem.transform.localPosition = new Vector3(0, index * offsetY, 0);
        newAchieveItem.transform.localRotation = Quaternion.identity;
        newAchieveItem.transform.localScale = Vector3.one;

        AchieveItem item = newAchieveItem.GetComponent<AchieveItem>();
        // When the component is missing, the instantiated object stays under mDragRoot but is not
        // added to the pool.
        if (item == null)
        {
            Debug.LogError("not find AchieveItem path = UI/AchieveItem");
            return null;
        }
        mAchieveItems.Add(item);
        return item;
    }

    void UpdataAchieveItem()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            // Sorting first fixes the order in which unfinished entries take the top rows.
            player.mAchieveMgr.SortUnFinshAchieveData();
            List<AchievementData> achieveDatas = player.mAchieveMgr.UnFinshAchieves; 
            AchieveItem item = null;
            int index = 0;
            eAchieveBtnState achieveState = eAchieveBtnState.eAchieveBtnState_NotClaimed;
            for (int i = 0; i < achieveDatas.Count; i++)
            {
                // An entry that is finished but still in the unfinished list gets the Claimed
                // button state; every other unfinished entry gets NotClaimed.
                achieveState = achieveDatas[i].eState == eAchieveState.eAchieveState_Finsh ? eAchieveBtnState.eAchieveBtnState_Claimed : eAchieveBtnState.eAchieveBtnState_NotClaimed;
                // Reuses the pooled row at this index or creates one when the pool is exhausted;
                // with 3 unfinished, 2 finished and 7 pooled rows, rows 0-2 and 3-4 are filled and
                // rows 5-6 are closed below.
                item = index >= mAchieveItems.Count ? InstanceAchieveItem() : mAchieveItems[index];
                item.OpenAchieveItem(achieveDatas[i], achieveState);
                index++;
            }

            achieveDatas = player.mAchieveMgr.FinshAchieves;
            for (int i = 0; i < achieveDatas.Count; i++)
            {
                achieveState = eAchieveBtnState.eAchieveBtnState_FinishClaimed;
                item = index >= mAchieveItems.Count ? InstanceAchieveItem() : mAchieveItems[index];
                item.OpenAchieveItem(achieveDatas[i], achieveState);
                index++;
            }

            // Closes surplus rows left over from an earlier, longer list.
            for (; index < mAchieveItems.Count; index++ )
            {
                mAchieveItems[index].CloseAchieveItem();
            }
        }
    }

    public void UpdataAchieveuUI()
    {
        // A hidden window is not rebuilt; OpenAchieveMainUI activates the object before calling
        // this so that the rebuild runs.
        if (gameObject.activeSelf == false)
        {
            return;
        }
        UpdataAchieveItem();
    }

    public void UpdataAchieveAwardUI()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }
        mAchieveAwardUI.UpdataAchieveAwardUI();
    }

    public void OpenAchieveMainUI()
    {
        NGUITools.SetActive(gameObject, true);
        UpdataAchieveuUI();
        mAchieveAwardUI.OpenAchieveAwardUI();
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);

        mOneKeyObtainBtn.SetActive(false);
    }

    public void CloseAchieveMainUI()
    {
        NGUITools.SetActive(gameObject, false);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }
}
