/*
 * Drives an item on the revive screen. The finger hint shrinks away, the energy icon bounces in,
 * and the player's revive energy is shown. While dropping is enabled, each touch or click raises a
 * counter that is passed to the enemy drop call. The counter is capped at four and set back to
 * zero by a repeating timer. Resetting hides and shows the parts at once and schedules a burst of
 * ten drops.
 */
using UnityEngine;

public class ResurrectItem : MonoBehaviour {
	/// <summary>
    /// 摇晃手机
    /// </summary>
    public GameObject mItemSpriteEnergy = null;
    public UILabel mEnergyLabel = null;
    public GameObject mEnergyObj = null;
    public GameObject mFingerSprite = null;
    public GameObject mResurrectFinger = null;
    public GameObject mTipObj = null;
    //摇动计算
    private float mOldY = 0;
    private float mNewY = 0;
    private float mDy = 0;
    private bool mIsCanDrop = false;
    private float mMinScale = 0.0001f;
    private float mShakeTotleTime = 3;
    private float mTirrgleTime = 6;
    //摇动频率
    public int mFrequency
    {
        get;
        set;
    }

    public void ResetResurrectItem()
    {
        if (IsInvoking("DropShakeProp"))
        {
            CancelInvoke("DropShakeProp");
        }

        // Calling both completion steps directly hides the finger, restarts the energy icon's grow
        // tween from near zero and shows the count at once, without waiting for the shrink tween.
        FadeOutItemFinsh();
        FadeInItemFinsh();

        if (IsInvoking("StartDropItems"))
        {
            CancelInvoke("StartDropItems");
        }
        // Any pending burst is cancelled before a new one is scheduled, so repeated resets a
        // moment apart queue only one set of ten drops.
        Invoke("StartDropItems", 0.01f);
    }
    private void StartDropItems()
    {
        for (int i = 0; i < 10; ++i)
        {
            GamePlayer.SharedInstance.ShakePhoneEnemyDropItem(mFrequency);
        }
    }

    public void StartFadeOutItem()
    {
        // When the shrink ends, iTween calls FadeOutItemFinsh on this object, and that starts the
        // energy icon's grow tween.
        iTween.ScaleTo(mFingerSprite.gameObject, iTween.Hash("scale", Vector3.one * mMinScale, "time", 0.5f, "speed", 10.0f, "easetype", iTween.EaseType.linear, "oncomplete", "FadeOutItemFinsh", "oncompletetarget", this.gameObject));

        if (IsInvoking("DropShakeProp"))
        {
            CancelInvoke("DropShakeProp");
        }

        mIsCanDrop = false;

        mResurrectFinger.SetActive(false);
        mTipObj.SetActive(false);
    }


    private void FadeOutItemFinsh()
    {
		mFingerSprite.SetActive(false);
        mItemSpriteEnergy.SetActive(true);
        // Starting from near-zero scale makes the bounce grow the icon from nothing to full size;
        // when it completes, FadeInItemFinsh shows the energy count.
        mItemSpriteEnergy.transform.localScale = Vector3.one * mMinScale;

        iTween.ScaleTo(mItemSpriteEnergy.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBounce, "oncomplete", "FadeInItemFinsh", "oncompletetarget", this.gameObject));
    }
    private void FadeInItemFinsh()
    {
        mEnergyObj.SetActive(true);

		UpdateEnergyNum();
    }


    public void UpdateEnergyNum()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            mEnergyLabel.text = "" + player.resurgenceEnergy;
        }

    }

    private void StartShakePhone()
    {
        mFrequency = 0;
        mIsCanDrop = true;

        float stageTime = mShakeTotleTime / mTirrgleTime;
        stageTime = 1;

        // The interval is fixed at one second, so the counter returns to zero each second and
        // allows up to four more drops.
        InvokeRepeating("DropShakeProp", 0.0f, stageTime);
    }



    private void DropShakeProp()
    {
        mFrequency = 0;
    }


    void Update()
    {
        if (!mIsCanDrop)
        {
            return;
        }

        // A held finger counts on every frame, so holding reaches the cap of four within a few
        // frames; a mouse press in the same frame is checked against the updated counter.
        if (Input.touchCount > 0 && mFrequency < 4)
        {
            mFrequency += 1;
            GamePlayer.SharedInstance.ShakePhoneEnemyDropItem(mFrequency);
        }

        //测试用代码
        if (Input.GetMouseButtonDown(0) && mFrequency < 4)
        {
            mFrequency += 1;
            GamePlayer.SharedInstance.ShakePhoneEnemyDropItem(mFrequency);
        }
    }
}
