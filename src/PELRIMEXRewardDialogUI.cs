/*
 * Shows a popup of prizes as pooled icon items and resizes its frame to fit them. Opening fills
 * one icon per prize: it reuses existing icons by index, creates new ones from the prefab path
 * when the pool is short and closes any leftovers. UpdateGridItem then lays them out, spreading
 * fewer than a full row by hand across four cell widths and otherwise letting the UIGrid
 * reposition them. Closing hides the popup and then runs the callback stored at open time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class PELRIMEXRewardDialogUI : MonoBehaviour
{
    public delegate void CALLBACK_FUNC();
    private const string g_ItemPath = "UI/PELRIMEXGainAwardItem"; 

    public GameObject mCloseBtn = null;
    public GameObject mReadyCloseBtn = null;
    public UISprite mBackground = null;
    public UISprite mMaskBackground = null;
    public Transform mFramBg = null;

    [SerializeField]
    private Transform mAwardItemRoot;
    private CALLBACK_FUNC onCallbackFunc = null;

    public UILabel mTitleLabel = null;
    public Transform mRoot = null;

    private List<CommonIcon> mAwardItemList = new List<CommonIcon>();
    /// <summary>
    /// Items per row; it drives both the Tiao visibility pattern and the choice between manual
    /// placement and grid layout.
    /// </summary>
    int mLineMaxCount = 4;

    float mOffsetHeight = 110;

    void Start()
    {
        UIEventListener.Get(mReadyCloseBtn).onClick += OnClickNoBtn;
    }

    private void OnClickYesBtn(GameObject go)
    {
        ClosePELRIMEXRewardDialogUI();
    }

    private void OnClickNoBtn(GameObject go)
    {
        ClosePELRIMEXRewardDialogUI();
    }

    public void OpenRewardDialogUI(List<PrizeShowData> prizeDatas, string title, CALLBACK_FUNC func = null, bool isShow360award = false)
    {
        mTitleLabel.text = string.Empty + (isShow360award ? "360登录礼包" : "恭喜您获得");
        onCallbackFunc = func;
        NGUITools.SetActive(gameObject, true);

        int preItemCount = mAwardItemList.Count;
        int currItemCount = prizeDatas.Count;

        PrizeShowData data = null;
        int i = 0;
        CommonIcon item = null;
        bool isNextLine = false;
        for (; i < currItemCount; i++)
        {
            if (i >= mAwardItemList.Count)
            {
                item = InstanceItem();
            }
            else
            {
                item = mAwardItemList[i];
            }

            data = prizeDatas[i];
            string strName = data.strItemName;
            // An empty configured name falls back to a lookup by goods type and id.
            if (strName == string.Empty)
            {
                strName = UIDialogMgr.Instance.GetGoodItemNameByTypeAndId(data.eGoodsType, data.nGoodsId);
            }
            item.OpenCommonIcon(data.eGoodsType, data.nGoodsId, "x" + data.nGoodsNum, false, strName);

            // False only for the first item of each row: i = 0, 4, 8 give (i+1)%4 == 1, so their
            // Tiao is hidden, while i = 5 gives 2, so its Tiao is shown.
            isNextLine = (i + 1) % mLineMaxCount == 1 ? false : true;
            item.SetTiaoActive(isNextLine);
        }

        // i now equals the prize count, so this hides pooled icons left over from a longer earlier
        // list.
        for (; i < preItemCount; i++)
        {
            mAwardItemList[i].CloseCommonIcon();
        }

        UpdateGridItem(currItemCount);
    }

    /// <summary>
    /// 关闭对话框
    /// </summary>
    public void ClosePELRIMEXRewardDialogUI()
    {
        NGUITools.SetActive(gameObject, false);

        if (onCallbackFunc != null)
        {
            onCallbackFunc();
        }
    }

    private CommonIcon InstanceItem()
    {
        GameObject go = Instantiate(Resources.Load(g_ItemPath)) as GameObject;
        go.transform.parent = mAwardItemRoot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        CommonIcon mItem = go.GetComponent<CommonIcon>();
        // A prefab without CommonIcon is logged and returns null without being added to the pool.
        if (mItem == null)
        {
            Debug.LogError("not find item path = " + g_ItemPath);
            return null;
        }
        mAwardItemList.Add(mItem);

        return mItem;
    }

    private void UpdateGridItem(int count)
    {
        mRoot.localPosition = Vector3.zero;

        UIGrid mAwardItemGrid = this.mAwardItemRoot.GetComponent<UIGrid>();
        // Below a full row the grid is bypassed and the items are centred by hand across the width
        // of four cells.
        if(count < mLineMaxCount)
        {
            UpdateItemPos(count, (int)mAwardItemGrid.cellWidth * mLineMaxCount);
        }
        else
        {
            if (mAwardItemGrid != null)
            {
                mAwardItemGrid.repositionNow = true;

                mAwardItemGrid.animateSmoothly = false;

                mAwardItemGrid.Reposition();
            }
            ResetTiaoPos(count);
        }

        // Height is measured from the laid-out content, so the positioning above must run first.
        // For example, content 100 high gives a mask of 240, a background of 350 and a frame
        // offset of 370.
        Bounds mContentBounds = NGUIMath.CalculateRelativeWidgetBounds(this.mAwardItemRoot.parent);
        float imageHeight = mContentBounds.extents.y * 2;

        float fCloseBtnAndBgOffset = 140.0f;
        float nMaskheight = imageHeight + fCloseBtnAndBgOffset;
        float nheight = nMaskheight + mOffsetHeight;

        float bgBotton = nheight + 20.0f;

        // Places the close button 14 units above the mask's bottom edge, in the item root's parent
        // space.
        mCloseBtn.transform.position = this.mAwardItemRoot.parent.TransformPoint(new Vector3(0.0f, -(nMaskheight - 14), 0.0f));

        mMaskBackground.height = (int)nMaskheight;

        mBackground.height = (int)nheight;

        mFramBg.position = mBackground.transform.TransformPoint(new Vector3(0.0f, -bgBotton, 0.0f));

        // Moves the root up by half the frame offset, for example 185 for an offset of 370.
        mRoot.position = mBackground.transform.TransformPoint(new Vector3(0.0f, bgBotton / 2, 0.0f));
    }

    private void UpdateItemPos(int nToltleIndex, int totleWidth)
    {
        // Centres the items in equal slots. With a 400-wide row and 2 items, slots are 200 wide
        // (integer division) and x is -100 and 100 before the root's own x is subtracted. The
        // second item's Tiao sits on the slot boundary at 0.
        float nStart = totleWidth / 2.0f;
        float nOffset = totleWidth / nToltleIndex;
        float nPosX = 0.0f;
        float nTiaoEndOffsetX = mAwardItemRoot.localPosition.x;
        float mTiaoPosX = 0.0f;
        for (int i = 0; i < nToltleIndex; i++)
        {
            nPosX = nOffset * i + nOffset / 2 - nStart - nTiaoEndOffsetX;
            mAwardItemList[i].transform.position = mAwardItemRoot.TransformPoint(new Vector3(nPosX, 0.0f, 0.0f));
            if (i == 0)
            {
                continue;
            }
            mTiaoPosX = nPosX - nOffset / 2;
            Vector3 mjj = mAwardItemRoot.TransformPoint(new Vector3(mTiaoPosX, 0.0f, 0.0f));
            mAwardItemList[i].SetTiaoPos(mjj);
        }
    }

    private void ResetTiaoPos(int count)
    {
        for (int i = 1; i < count; i++)
        {
            // In grid layout each Tiao is placed at a fixed offset to the left of its own item, in
            // that item's local space.
            Vector3 TiaoPos = mAwardItemList[i].transform.TransformPoint(new Vector3(-48.91f, 0.0f, 0.0f));
            mAwardItemList[i].SetTiaoPos(TiaoPos);
        }
    }
}
