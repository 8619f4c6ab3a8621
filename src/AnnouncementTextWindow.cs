/*
 * Shows the highest-order active text announcement in a dialog and runs a close callback when the
 * player dismisses it. The dialog is loaded lazily through Instance and filled in Open. After the
 * label text changes, a coroutine re-anchors the background at the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnnouncementTextWindow : MonoBehaviour
{
    [SerializeField]
	private UILabel textContent;
    [SerializeField]
    private GameObject mCloseBtn;
    [SerializeField]
    private UISprite mBgSprite;
    [SerializeField]
    private GameObject mBackGround;
    public delegate void OnClose();
    public OnClose mCloseDelegate;

    private static AnnouncementTextWindow instance;

    /// <summary>
    /// Loads the dialog on first access and leaves it inactive, so callers must call Open to show
    /// it.
    /// </summary>
    public static AnnouncementTextWindow Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject AudioSetupObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_AnnouncementTextWindow);
                instance = AudioSetupObject.GetComponent<AnnouncementTextWindow>();
                NGUITools.SetActive(AudioSetupObject, false);
            }
            return instance;
        }
    }

    void Awake()
    {
        UIEventListener.Get(mCloseBtn).onClick += Close;
    }

    public void Open()
    {
        NGUITools.SetActive(gameObject, true);
        updateData();
    }

    /// <summary>
    /// Sorts the active type 1 entries by order, highest first, and shows the first: orders 1, 5
    /// and 3 show the entry with order 5. With none active, the label keeps its old text.
    /// </summary>
    public void updateData()
    {
        List<AnnouncementItemDataStruct> activeItems = ISingleton<AnnouncementManager>.Instance.getActiveItemsByType(1);
        if (activeItems.Count > 0)
        {
            activeItems.Sort(delegate(AnnouncementItemDataStruct x, AnnouncementItemDataStruct y)
            {
                return y.order - x.order;
            });
            this.setData(activeItems[0]);
        }
    }

    /// <summary>
    /// Hides the window, then runs mCloseDelegate if one was assigned, otherwise shows the daily
    /// reward.
    /// </summary>
    public void Close(GameObject go)
    {
        NGUITools.SetActive(gameObject, false);
        if (mCloseDelegate != null)
        {
            mCloseDelegate();
        }
        else
        {
            WndCharacterSelectUIMgr.Instance.ShowDailyReward();
        }
    }

    /// <summary>
    /// Turns each "$$$" in the content into a line break. The coroutine starts only while the
    /// object is active, because Unity cannot start coroutines on an inactive object.
    /// </summary>
    public void setData(AnnouncementItemDataStruct tData)
    {
        string tmpContent = tData.content;
        string detailContent = tmpContent.Replace("$$$", "\n");
		textContent.text = detailContent;
        if (gameObject.activeInHierarchy == true)
        {
            StartCoroutine(UpdateBackGroundPos());
        }
    }

    /// <summary>
    /// Waits until the end of the frame so the sprite's size is read after this frame's updates. It
    /// then moves the background to half that height minus the sprite's y: height 400 at y 50 gives
    /// 150.
    /// </summary>
    IEnumerator UpdateBackGroundPos()
    {
        yield return new WaitForEndOfFrame();

        float dY = mBgSprite.height / 2 - mBgSprite.transform.localPosition.y;
        mBackGround.transform.localPosition = new Vector3(0f, dY, 0f);
    }

    public bool GetIsActive()
    {
        return NGUITools.GetActive(gameObject);
    }
}
