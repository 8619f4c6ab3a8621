/*
 * Singleton announcement window that lists picture announcements in a grid. The first Open builds
 * the items at the end of a frame and sizes the background and scroll area by their count, while
 * later opens only refresh each item's picture. Closing hides the window, then shows the daily
 * reward and opens sign-in.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AnnouncementImageWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject mItemPrefab;
    [SerializeField]
    private UIGrid mGrid;
    List<AnnouncementImageItem> items;

    [SerializeField]
    private GameObject mCloseBtn;
    [SerializeField]
    private UISprite mBlueBg;
    [SerializeField]
    private UIPanel mDragPanel;

    bool bInited = false;

    void Awake()
    {
        UIEventListener.Get(mCloseBtn).onClick += Close;
        bInited = false;
    }

    private static AnnouncementImageWindow instance;

    public static AnnouncementImageWindow Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_AnnouncementImageWindow);
                instance = obj.GetComponent<AnnouncementImageWindow>();
            }
            return instance;
        }
    }

    public void Open()
    {
        NGUITools.SetActive(gameObject, true);
        
        // bInited is set right after the coroutine starts, so an Open before it finishes finds
        // items still null and skips the refresh.
        if (!bInited)
        {
            StartCoroutine(InitItems());
            bInited = true;
        }
        else if (items != null && items.Count > 0)
        {
            foreach (AnnouncementImageItem item in items)
            {
                item.refreshImage();
            }
        }
    }

    IEnumerator InitItems()
    {
        yield return new WaitForEndOfFrame();

        List<AnnouncementItemDataStruct> data = ISingleton<AnnouncementManager>.Instance.getActiveItemsByType(2);
        items = new List<AnnouncementImageItem>();
        // Sorts by order, highest first: orders 1, 5, 3 display as 5, 3, 1.
        data.Sort((AnnouncementItemDataStruct x, AnnouncementItemDataStruct y) => y.order - x.order);
        foreach (AnnouncementItemDataStruct item in data)
        {
            AnnouncementImageItem tItem = NGUITools.AddChild(mGrid.gameObject, mItemPrefab).GetComponent<AnnouncementImageItem>();
            tItem.setData(item);
            items.Add(tItem);
        }

        // Two items use a 623-high background; three or more use a 900-high one with a clipped
        // scroll region; zero or one remove the scroll view and drag panel, which happens once
        // since this coroutine runs once per instance.
        if (items.Count > 1)
        {
            mBlueBg.height = 623;
            mGrid.transform.localPosition = new Vector3(0, 97, 0);
            if (items.Count > 2)
            {
                mBlueBg.height = 900;
                mGrid.transform.localPosition = new Vector3(0, 230, 0);
                mDragPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -30f, 670, 780);
            }
        }
        else
        {
            mBlueBg.height = 400;
            Destroy(mDragPanel.GetComponent<UIScrollView>());
            Destroy(mDragPanel);
            mGrid.transform.localPosition = Vector3.zero;
        }
        mGrid.Reposition();
    }

    public void Close(GameObject go)
    {
        NGUITools.SetActive(gameObject, false);
        // Close is also the close-button handler registered in Awake, and items call it with null
        // after navigating.
        WndCharacterSelectUIMgr.Instance.ShowDailyReward();
        PELRIMEXSignInMgr.Instance.Open();
    }

    public bool GetIsActive()
    {
        return NGUITools.GetActive(gameObject);
    }
}
