/*
 * Lists the super gifts that can still be bought. Open destroys the current rows, waits until the
 * end of the frame, then builds one SuperGiftItem for each shown, not yet exhausted config entry,
 * with the requested gift first. While enabled, the list listens for gifts that reach their
 * purchase limit and removes their rows.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuperGiftMainUI : MonoBehaviour {

	const string g_superGiftItemPath = "UI/SuperGiftItem";
	public UIScrollView 		mDraggablePanel;
    [SerializeField]
    UIGrid mGrid;
	private List<SuperGiftItem>   arrSuperGifts = new List<SuperGiftItem>(); 
    //跳转到礼包详情页
    int specialSuperGiftId;
	void OnEnable()
	{
		GameProfile.SharedInstance.OnSuperGiftBoughtTimeOverLimitTime += this.OnSuperGiftOverTime;
	}
	
	void OnDisable()
	{
		GameProfile.SharedInstance.OnSuperGiftBoughtTimeOverLimitTime -= this.OnSuperGiftOverTime;
	}

    void OnSuperGiftOverTime(int iSuperId)
    {
		foreach (SuperGiftItem item in arrSuperGifts) 
		{
			if(item.Id == iSuperId)
			{
				Destroy(item.gameObject);
				// The break is required: the list was just changed inside the foreach, so
				// continuing the loop would throw.
				arrSuperGifts.Remove(item);

				// StartCoroutine fails on an inactive object, so the grid is only re-laid out
				// while the list is visible.
				if(gameObject.activeInHierarchy)
				{
					StartCoroutine(OnDeleteItemFinish());
				}
				break;
			}
		}
    }

	IEnumerator OnDeleteItemFinish()
	{
		// Destroy takes effect at the end of the frame, so waiting keeps the removed row out of
		// the new layout.
		yield return new WaitForEndOfFrame();
		//先设置动画切换 再设置 Reset  ，顺序不能反
		mGrid.animateSmoothly = true;
		mGrid.repositionNow = true;
	}

    public void Open(int superGiftId = 0)
    {
        // Activated first so that the rebuild coroutine can start.
        NGUITools.SetActive(this.gameObject, true);
        specialSuperGiftId = superGiftId;
        while (arrSuperGifts != null && arrSuperGifts.Count > 0)
        {
            Destroy(arrSuperGifts[0].gameObject);
            arrSuperGifts.RemoveAt(0);
        }
        StartCoroutine(OnDestroyAllFinish());
    }

	IEnumerator OnDestroyAllFinish()
	{
		yield return new WaitForEndOfFrame();
		List<SuperGiftConfigData> arrGift = new List<SuperGiftConfigData>();
		foreach(var item in LoadConfigMgr.Instance.mDicSuperGiftData)
		{
			if(!item.Value.mIsShow)
				continue;
			
			if(item.Value.SuperGiftId == 4 && !GlobalConfig.IsShow01)
				continue;
            if (GameProfile.SharedInstance.BoughtEnoughSuperGiftTimes(item.Value.SuperGiftId))
                continue;
			arrGift.Add(item.Value);
		}
		// The special id sorts first, and the rest by descending order: orders 5 and 2 give 2 - 5
		// = -3, so 5 comes first.
		arrGift.Sort(delegate(SuperGiftConfigData x, SuperGiftConfigData y)
		        {
			if(x.SuperGiftId == specialSuperGiftId)
				return -1;

			if(y.SuperGiftId == specialSuperGiftId)
				return 1;

			return y.order - x.order;
		    });

		for (int i = 0; i < arrGift.Count; ++i) {
			SuperGiftItem tmp = NGUITools.AddChild(mGrid.gameObject, Resources.Load (g_superGiftItemPath, typeof(GameObject)) as GameObject).GetComponent<SuperGiftItem>();
			tmp.initData(arrGift[i], arrGift[i].SuperGiftId == specialSuperGiftId);
            // Zero-padded names such as "000" and "001" keep creation order when children are
            // ordered by name.
            tmp.gameObject.name = string.Format("{0:D3}", i);
            arrSuperGifts.Add(tmp);
		}
		
		// A full rebuild snaps into place; only single removals animate.
		mGrid.animateSmoothly = false;
		mGrid.Reposition();
		mDraggablePanel.ResetPosition();
	}

    public void Close()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
