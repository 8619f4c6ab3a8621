/*
 * Shows the five daily name-card rewards and the reward for the latest collected name. Open builds
 * the five slots once from prize config 9000, then refreshes them from TearCardDailyPrizeData. The
 * slot after the last filled one decides which reward is shown. That reward is granted to the
 * player, earlier slots are marked as collected, and, if allowed, a shoe-fly effect runs from the
 * slot to the player before marking the current slot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TearCardDailyPrizeHanlde : MonoBehaviour
{
    /// <summary>
    /// Slot count; it matches the five ids a round holds in TearCardDailyPrizeData.
    /// </summary>
    public const uint DAILY_COLLECT_NUM = 5;
    private const int PRIZE_CONFIG_DATA_ID = 9000;
    [SerializeField]
    UIGrid mGrid;
    [SerializeField]
    UILabel mCharacterName;
    [SerializeField]
    UISprite mCurrentPrizeIcon;
    [SerializeField]
    UILabel mPrizeNum;
    [SerializeField]
    UILabel mRestTime;
    [SerializeField]
    GameObject mTimeTips;
    List<TearCardDailyPrizeItem> mPrizeItemList;
    PrizeConfigData config;

    SuperShoeFlyEffectController mShoeFlyEffect;
    /// <summary>
    /// Slot whose reward was last shown; ClearEffect marks it collected when the fly effect ends.
    /// </summary>
    private int mCurrentPrizeIndex;

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartCollectEffect(Transform ts,UISprite flyWith,float dTime = 0.6f,float delayTime = 0.6f)
    {
        yield return new WaitForSeconds(delayTime);
        if (mShoeFlyEffect == null)
        {
            mShoeFlyEffect = NGUITools.AddChild(this.gameObject, Resources.Load("UI/SuperShoeFlyEffectPrefab",typeof(GameObject)) as GameObject).GetComponent<SuperShoeFlyEffectController>();
        }
        //计算鞋子飞出的特效的起点位置
        Vector3 itempos = transform.InverseTransformPoint(ts.position);
        itempos += new Vector3(-38, -15, 0);
        
        //播放动画
        mShoeFlyEffect.UI2WorldPlayEffect(itempos, flyWith, GamePlayer.SharedInstance.transform,dTime);
        yield return new WaitForSeconds(dTime);
        ClearEffect();
    }
    void ClearEffect()
    {
        if (mShoeFlyEffect != null)
        {
            GameObject.Destroy(mShoeFlyEffect.gameObject);
            mShoeFlyEffect = null;
        }
        if(mPrizeItemList.Count > mCurrentPrizeIndex)
        {
            mPrizeItemList[mCurrentPrizeIndex].markAsGotted();
        }
    }

    /// <summary>
    /// Slots and config are loaded only on the first Open; every Open refreshes the data. A missing
    /// config is logged but not returned on.
    /// </summary>
    public void Open()
    {
        if (mPrizeItemList == null)
        {
            if (!LoadConfigMgr.Instance.mDicPrizeConfigData.TryGetValue(PRIZE_CONFIG_DATA_ID, out config))
            {
                Debug.LogError("There is not config for prizeId = " + PRIZE_CONFIG_DATA_ID);
            }
            mPrizeItemList = new List<TearCardDailyPrizeItem>();
            
            for (int index = 0; index < DAILY_COLLECT_NUM; index++)
            {
                GameObject go = NGUITools.AddChild(mGrid.gameObject, Resources.Load("UI/TearCardPrizeItem",typeof(GameObject)) as GameObject);

                TearCardDailyPrizeItem pt = go.GetComponent<TearCardDailyPrizeItem>();
                pt.initIndex(index + 1, config.nPrizeItem[index].nGoodsID, config.nPrizeItem[index].nGoodsType, config.nPrizeItem[index].nGoodsNum);
                mPrizeItemList.Add(pt);
            }
            mGrid.repositionNow = true;
        }
        updateData();
    }

    /// <summary>
    /// Finds the first empty slot and shows the reward of the slot before it. Example: ids [a, b,
    /// 0, 0, 0] find 0 at index 2, so slot 1 is shown. With all five filled, the last slot, 4, is
    /// shown.
    /// </summary>
    private void updateData()
    {

        TearCardDailyPrizeItem item = null;
        bool flag = false;
        for (int index = 0; index < DAILY_COLLECT_NUM; index++)
        {
            uint charId = TearCardDailyPrizeData.GetCharacterIdByIndex(index);
            item = mPrizeItemList[index];
            item.setData(charId);
            if(charId == 0 && !flag)
            {
                flag = true;
                UpdateTipsInfoByIndexId(index - 1);
            }
        }
        if(!flag)
        {
            UpdateTipsInfoByIndexId((int)DAILY_COLLECT_NUM - 1);
        }
    }
    /// <summary>
    /// The remaining-rounds text, name text and reward icon all describe the given slot; the time
    /// tip shows only for the last slot.
    /// </summary>
    void UpdateTipsInfoByIndexId(int index)
    {
        mCurrentPrizeIndex = index;
        uint characterId = TearCardDailyPrizeData.GetCharacterIdByIndex(index);
        mRestTime.text = String.Empty + TearCardDailyPrizeData.GetRestRound();
        CharacterInitData cdate = null;
        if (LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue((int)characterId, out cdate))
        {
            mCharacterName.text = "[FFFFFF]成功收集[FFFF00]'" + cdate.characterName + "'[FFFFFF]名牌，获得";
        }
        int prizeType = config.nPrizeItem[index].nGoodsType;
        int prizeId = config.nPrizeItem[index].nGoodsID;
        int prizeNum = config.nPrizeItem[index].nGoodsNum;
        PrizeGoodsType goodType = (PrizeGoodsType)prizeType;
        UIDialogMgr.Instance.SetGoodsItemSprite(goodType, mCurrentPrizeIcon, prizeId, false);
        mPrizeNum.text = "x" + prizeNum;

    NGUITools.SetActive(mTimeTips, index == (int)DAILY_COLLECT_NUM - 1);
        TearCardDailyPrizeItem item = null;

        //设置gotted
        for (int i = 0; i < index; i++)
        {
            item = mPrizeItemList[i];
            item.markAsGotted();
        }
        //播放飞行的特效
        if (index < mPrizeItemList.Count && GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect)
        {
            StartCoroutine(StartCollectEffect(mPrizeItemList[index].transform, mPrizeItemList[index].GetPrizeSprite(),0.6f,1f));
        }
        // The award is granted on every call, whether or not the effect plays.
        GameProfile.SharedInstance.Player.CommonAddAwardItem(goodType, prizeId, prizeNum);
    }
}
