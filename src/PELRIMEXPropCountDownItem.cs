/*
 * Shows a countdown icon for a timed prop buff. Opening the item links it to the player's buff
 * entry with the same function type, sets the icon and a full fill, and starts SetCountDown every
 * 0.1 s. Each tick lowers both its own timer and the buff's fTimeliness by 0.1 and redraws the
 * fill. When either reaches zero, the item closes and both values are set to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXPropCountDownItem : MonoBehaviour {
    
    public UISprite mItemSprite;
    public UISprite mCountdownProcess;

    private float mCountdownTime;
    private float mTotalTime;

    [HideInInspector]
    public ePropFuctionType mFunctionType;

    private PlayerBuffData mPlayerBuffData = null;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OpenPELRIMEXPropCountDownItem(ePropFuctionType funcType, PrizeGoodsType goodsType, int goodsID, float countDownTime)
    {
        mPlayerBuffData = null;
        mFunctionType = funcType;
        List<PlayerBuffData> listPlayerBuffData = GamePlayer.SharedInstance.mPlayerBuffDataList;
        // Find returns the first match or null. If there is no match, SetCountDown returns early
        // on every tick, so the icon stays full.
        PlayerBuffData findPlayerBuffData = listPlayerBuffData.Find(data => data.functionType == funcType);
        if(findPlayerBuffData != null)
        {
            mPlayerBuffData = findPlayerBuffData;
        }

        gameObject.SetActive(true);

        UIDialogMgr.Instance.SetGoodsItemSprite(goodsType, mItemSprite, goodsID, false, false);

        mCountdownProcess.fillAmount = 1;
        mCountdownTime = countDownTime;
        mTotalTime = mCountdownTime;

        // Cancelling first keeps only one repeating countdown running when the item is reopened.
        if (IsInvoking("SetCountDown"))
        {
            CancelInvoke("SetCountDown");
        }
        InvokeRepeating("SetCountDown", 0.0f, 0.1f);
    }

    public void ClosePELRIMEXPropCountDownItem()
    {
        gameObject.SetActive(false);

        if (IsInvoking("SetCountDown"))
        {
            CancelInvoke("SetCountDown");
        }
    }

    private void SetCountDown()
    {
        if(mCountdownProcess == null)
        {
            return;
        }

        if (mPlayerBuffData == null)
        {
            return;
        }
        
        float interval = 0.1f;
        if (mCountdownTime <= 0.0f || mPlayerBuffData.fTimeliness <= 0.0f)
        {
            ClosePELRIMEXPropCountDownItem();
            mPlayerBuffData.fTimeliness = 0.0f;
            mCountdownTime = 0.0f;
        }
        else
        {
            // The fill is drawn before the decrement, so it shows the time at the start of the
            // tick. For example, 2.5 s left of 10 s gives 0.25.
            mCountdownProcess.fillAmount = mCountdownTime / mTotalTime;
            mCountdownTime -= interval;
            mPlayerBuffData.fTimeliness -= interval;
        }
    }
}
