/*
 * Shows a panel listing the EntityAwardInfo entries passed to OpenEntityAwardCheckPanel, one
 * Lottery row per entry, and asks for a server UID when the profile has none. Rows are kept in
 * mLotterys and reused on every opening, and new ones are added under the grid only when a list
 * outgrows them. The accept button calls LotteryMgr.OpenUserInfoUpdateUI, then hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityAwardCheckPanel : MonoBehaviour
{
    public Lottery mLotteryPrefab;
    public GameObject mBackBtn;
    public GameObject mNoAwardTip;
    public GameObject mAcceptAwardBtn;
    public UIGrid mUIGrid;
    public List<Lottery> mLotterys;

    void Start()
    {
        UIEventListener.Get(mBackBtn).onClick += OnCloseBtn;
        UIEventListener.Get(mAcceptAwardBtn).onClick += OnAcceptAwardBtn;
    }

    void OnAcceptAwardBtn(GameObject go)
    {
        LotteryMgr.Instance.OpenUserInfoUpdateUI();
        Close();
    }
    private void OnCloseBtn(GameObject go)
    {
        Close();
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    public void OpenEntityAwardCheckPanel(ArrayList entityList)
    {
        this.gameObject.SetActive(true);
        UpdateAwardItemList(entityList);

        if (string.IsNullOrEmpty(GameProfile.SharedInstance.serverUID))
        {
            // The request is sent only when the profile's serverUID is null or empty, so reopening
            // once a UID is known sends nothing.
            ISingleton<MailMgr>.Instance.ReqUID(PlayerInfoDataMgr.g_Udid, null);
        }
    }

    Lottery InstanceLotteryItem()
    {
        // AddChild parents the copy under the grid object, and the new row joins the pool for
        // later openings.
        GameObject temp = NGUITools.AddChild(mUIGrid.gameObject, mLotteryPrefab.gameObject);
        Lottery lot = temp.GetComponent<Lottery>();
        mLotterys.Add(lot);
        return lot;
    }
    private void UpdateAwardItemList(ArrayList entityList)
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player == null)
        {
            Debug.LogError("UpdateAwardItemList is error");
            return;
        }
        int lotIndex = 0;
        int len = entityList.Count;
        Lottery lot = null;
        EntityAwardInfo entity = null;
        for (int i = 0; i < len; i++)
        {
            // Pooled rows are reused first; with 5 pooled rows and 7 entries, rows 0-4 are
            // refilled and two new rows are created.
            lot = lotIndex >= mLotterys.Count ? InstanceLotteryItem() : mLotterys[lotIndex];
            entity = entityList[i] as EntityAwardInfo;
            lot.Open();

            lot.SetIcon(PrizeGoodsType.PrizeGoods_Award, LotteryMgr.Instance.GetAwardID(entity.id));
            lot.SetNameLabel(entity.name);
            lot.SetNumLabel(entity.num);
            lotIndex++;
        }
        // Rows past the last entry are hidden, so 5 pooled rows and 3 entries closes rows 3 and 4.
        for (; lotIndex < mLotterys.Count; lotIndex++)
        {
            mLotterys[lotIndex].Close();
        }
        mNoAwardTip.SetActive(entityList.Count > 0 ? false : true);

    }
}
