/*
 * Builds a paged grid of level buttons from a prefab and keeps the page indicator sprites in step
 * with the scroll panel. Start first creates the buttons page by page and row by row, up to
 * mLevelNum. It then points the tutorial hand at level 1's button when level 300001's stats are
 * flagged first pass, and fills in the stars. The first Update scrolls to the page of the highest
 * open level, and every Update reads the panel's x position to pick the highlighted page sprite.
 * UpdateLevelInfo matches buttons to config entries by enumeration order, not by level id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXLevelMapItemMgr : MonoBehaviour {
	/// <summary>
	/// Row and column spacing: each row moves 185 down and each column 145 right from the first
	/// slot at (-235, 250).
	/// </summary>
	private const float offsetY = -185f;
	private const float offsetX = 145;
	
	private const string g_TaskItemPath = "UI/LevelMapItem";      //副本按钮图标弹窗
	public UIScrollView mDraggablePanel;                          //每个页签父节点
	public UICenterOnChild mCenterChild;
	public Transform[] mDragRoot = new Transform[4];              //4个父节点
	/// <summary>
	/// Starts at 0, so Update rewrites the sprites only once the computed page first differs from
	/// 0.
	/// </summary>
	private int currentPageNO = 0;
	
	public int mLevelNum = 50;                                    //关卡数
	public int mPageNum = 4;
	public UISprite[] mPageSprite = new UISprite[4];

	/// <summary>
	/// A page holds numX * numY = 16 levels. With 50 levels over 4 pages, pages 0 to 2 hold 48 and
	/// page 3 holds the last 2.
	/// </summary>
	private int numX = 4;
	private int numY = 4;
	
	/// <summary>
	/// Assigned only when the level-1 button has the item component; Start hands it to the tutorial
	/// hand.
	/// </summary>
	private GameObject firstBtn;
	/// <summary>
	/// Makes the scroll to the highest open page run once, on the first frame after Start has built
	/// the buttons.
	/// </summary>
	private bool firstUpdate = true;

    private List<PELRIMEXLevelMapItem> mLevelMapItem = new List<PELRIMEXLevelMapItem>();

	// Use this for initialization
	void Start () {
		UpdataDayTaskItem();
		
		LevelStats tLevelStats = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);
		if (tLevelStats.bIsFirstPass)
		{
			PELRIMEXTutorialHandClick.Instance.Open(firstBtn, true, eFingerDirection.eFingerDirection_Down);
		}
		else
		{
			PELRIMEXTutorialHandClick.Instance.Close();
		}

        UpdateLevelInfo();
	}
	
	// Update is called once per frame
	void Update () {
		if (firstUpdate)
		{
			firstUpdate = false;
			ScrollToMaxLevelPage();
		}
		int tNum = 0;
		// Page index from the panel's x: each 600 units scrolled left moves one page, e.g. x =
		// -700 gives page 1 and x = -1900 gives page 3.
		if (mDraggablePanel.gameObject.transform.localPosition.x > -600)
		{
			tNum = 0;
		}
		else if (mDraggablePanel.gameObject.transform.localPosition.x < -600 && mDraggablePanel.gameObject.transform.localPosition.x> - 1200)
		{
			tNum = 1;
		}
		else if (mDraggablePanel.gameObject.transform.localPosition.x < -1200 && mDraggablePanel.gameObject.transform.localPosition.x > -1800)
		{
			tNum = 2;
		}
		else if (mDraggablePanel.gameObject.transform.localPosition.x < -1800)
		{
			tNum = 3;
		}
		if (currentPageNO != tNum)
		{
			currentPageNO = tNum;
			// Only the selected page gets LevelPageS; the loop runs mPageNum times, so mPageSprite
			// needs at least that many entries.
			for (int i = 0; i < mPageNum; i++)
			{
				if (i == tNum)
				{
					mPageSprite[i].spriteName = "LevelPageS";
				}
				else
				{
					mPageSprite[i].spriteName = "LevelPageN";
				}
			}
		}
	}
	
	void InstanceDayTaskItem(int pageIndex,int indexY ,int indexX)
	{
		GameObject tGameObject = Instantiate(Resources.Load(g_TaskItemPath)) as GameObject;


        
		tGameObject.transform.parent = mDragRoot[pageIndex];
		// Column 2, row 1 lands at (-235 + 290, 250 - 185) = (55, 65) under the page's root.
		tGameObject.transform.localPosition = new Vector3(-235f + indexX * offsetX, 250 + indexY * offsetY, 0);
		tGameObject.transform.localRotation = Quaternion.identity;
		tGameObject.transform.localScale = Vector3.one;

        PELRIMEXLevelMapItem tPELRIMEXLevelMapItem = tGameObject.GetComponent<PELRIMEXLevelMapItem>();
		if(tPELRIMEXLevelMapItem ==null)
		{
			Debug.LogError("not find PELRIMEXLevelMapItem path = "+g_TaskItemPath);
			return;
		}

		// One-based level number: page 1, row 2, column 3 gives 16 + 8 + 3 + 1 = 28.
		int tIndex = pageIndex * numX * numY + indexY * numX + indexX + 1;
		tPELRIMEXLevelMapItem.SetLevelNo(tIndex);
		mLevelMapItem.Add(tPELRIMEXLevelMapItem);
		
		if (tIndex == 1)
		{
			firstBtn = tGameObject;
		}
	}
	
	public void UpdataDayTaskItem()
	{
		for (int j = 0; j < mPageNum; ++j) 
		{
			for(int i = 0; i< numY; ++i)
			{
				for(int k = 0; k < numX; ++k)
				{
					// Returns from all three loops at the first slot past mLevelNum, so later
					// slots and pages stay empty.
					if(j*numX * numY + i* numX + k + 1 > mLevelNum)
					{
						return;
					}
					InstanceDayTaskItem(j,i,k);
				}
			}
		}
	}

	public void ScrollToMaxLevelPage()
	{
		// Level pelrimex start at 300001, so this is a zero-based offset. Example: 300020 gives 19, and
		// 19 / 16 puts it on page 1.
		int tLevel = GameLevelMgr.SharedInstance.GetOpenMaxLevel() - 300001;
		// Integer division, so offsets 0 to 15 map to page 0 and 16 to 31 to page 1.
		int tPage = System.Convert.ToInt32(tLevel/(numX*numY));


		// A max level below 300001 gives a negative page and is held at 0; one past the last page
		// is held at mPageNum - 1.
		if(tPage < 0)
		{
			tPage = 0;
		}
		else if(tPage > mPageNum -1)
		{
			tPage = mPageNum -1;

		}


		mCenterChild.CenterOn(mDragRoot[tPage]);
	}

    public void UpdateLevelInfo()
    {
        int i = 0;

        // Entries past the button count are skipped. With no player, an open level still shows 0
        // stars.
        foreach (KeyValuePair<int, FubenConfigData> kvp in LoadConfigMgr.Instance.mDicFbConfigData)
        {
            if (i < mLevelMapItem.Count)
            {
                if (kvp.Value.bIsOpen)
                {
                    int iStart = 0;
                    PlayerStats tPlayer = GameProfile.SharedInstance.Player;
                    if (tPlayer != null)
                    {
                        iStart = tPlayer.mGameLeveMgr.GetLevelStar(kvp.Value.nLevelID);
                    }
                    mLevelMapItem[i].SetStars(true, iStart);
                }
                else
                {
                    mLevelMapItem[i].SetStars(false, 0);
                }
                ++i;
            }
        }
    }
}
