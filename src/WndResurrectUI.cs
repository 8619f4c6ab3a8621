/*
 * Revive prompt that shows revive energy, revives left out of three and, in Fuben mode, the meters
 * left. Spending one energy, or a purchase reported through the purchase events, runs
 * RecurrentSuccess. It shrinks the window and then restores the in-game UI. Closing instead
 * reports a failed fight. Purchase handlers are added in OnEnable and removed in OnDisable, so a
 * disabled window ignores purchases.
 */
using UnityEngine;

public class WndResurrectUI : MonoBehaviour
{
    private const string strCountDown = "resurgence";

    //按键
    public GameObject mResurrectBtn;
    //黑蒂图片
    public UISprite mHeidi = null;
    // 倒数时间
    public UILabel mResurrectTimeLabel;
    
    public GameObject mCloseBtn;

    //黑行动值
    public UILabel mEnergyLabel;
	public UILabel mLeftMeterStaticLabel;
	public UILabel mMeterLabel;
	
	private Color mHeidiColor;
	
	/// <summary>
	/// Countdown state in seconds: OnEnable sets both to 0.01, and each SetCountDown call lowers
	/// time by 0.1, which drives the overlay's fade.
	/// </summary>
	float time = 6f;
	float totaltime = 6f;
	
	public GameObject mRealMoneyRoot;
	
    // Use this for initialization
    void Start()
    {
        addUIEventListener();
    }

    public void UpdateEnergyNum()
    {
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (player != null)
        {
            mEnergyLabel.text = "" + player.resurgenceEnergy;
        }

    }

	private void StartDropItems()
	{
		for (int i = 0; i < 10; ++i)
		{
			GamePlayer.SharedInstance.ShakePhoneEnemyDropItem(0);
		}
	}

    void OnEnable()
    {
        mCloseBtn.SetActive(true);
        mResurrectBtn.SetActive(true);
		
		// The overlay starts half transparent; UpdateResurrectAnimation later sets its alpha from
		// time divided by totaltime.
		mHeidiColor = new Color(1,1,1,0.5f);
		mHeidi.color  = mHeidiColor;
		
		time = 0.01f;
		totaltime = time;
		
		mRealMoneyRoot.SetActive(false);
		
		// When GlobalConfig.IsMM is set, the real-money section is shown only if the player has no
		// revive energy.
		if(GlobalConfig.IsMM)
		{
			int count = GameProfile.SharedInstance.Player.resurgenceEnergy;
			if(count<=0)
			{
				mRealMoneyRoot.SetActive(true);
			}
		}
		
        UpdateEnergyNum();

		// These are added on every enable and removed in OnDisable, so one handler pair is
		// attached per enabled period.
		SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetPurchaseReliveSuccess;
		SkyNetSDKController.PurchaseFailedEvent += OnSkyNetPurchaseReliveFailed;

		if (Application.platform == RuntimePlatform.Android)
		{
			if (IsInvoking("StartResur"))
			{
				CancelInvoke("StartResur");
			}

			Invoke("StartResur", 0.1f);
		}

		StartDropItems();
    }

    void OnDisable()
    {
        if (this.IsInvoking("SetCountDown"))
        {
            this.CancelInvoke("SetCountDown");
        }

		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetPurchaseReliveSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetPurchaseReliveFailed;
    }

    private void addUIEventListener()
    {
        UIEventListener.Get(mResurrectBtn).onClick += OnResurrectBtn;
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;
    }

    private void UpdateResurrectAnimation()
    {
    	// For example, time 0.01 over totaltime 0.01 gives scale 1 and alpha 0; time 0 gives alpha
    	// 0.5; as time drops below zero, alpha keeps growing.
    	float scale = time/totaltime;
    	mHeidiColor.a = (1-scale)*0.5f;
		mHeidi.color  = mHeidiColor; 
    }

    private void SetCountDown()
    {
        // Once time reaches zero, the repeating call is cancelled, the button reappears and the
        // device vibrates. The decrement and animation below still run for this last call.
        if(time <= 0)
        {
        	if(this.IsInvoking("SetCountDown"))
        	{
        		this.CancelInvoke("SetCountDown");
        	}
        	
        	mResurrectBtn.SetActive(true);
			Handheld.Vibrate();
        	
			var player = GameProfile.SharedInstance.Player;
			if(player != null)
			{
				// On Android with no energy left, StartResur is scheduled again, and any pending
				// call is replaced.
				if(player.resurgenceEnergy <= 0 && Application.platform == RuntimePlatform.Android)
				{
					if (IsInvoking("StartResur"))
					{
						CancelInvoke("StartResur");
					}

					Invoke("StartResur", 0.1f);
				}
			}
        }
        
        time-=0.1f;
        
        UpdateResurrectAnimation();
    }

	private void StartResur()
	{
		if (GameProfile.SharedInstance.Player.resurgenceEnergy < 1 && !GlobalConfig.IsSecondConfirmBox)
		{
			return;
		}
	}

    private void OnClickFastResurrectBtn(GameObject go)
    {
        GamePlayer.SharedInstance.ResurrectPlayer();
        CloseWndResurrectUI();
    }

    private void OnResurrectBtn(GameObject go)
    {
		if(GameProfile.SharedInstance.Player.resurgenceEnergy >= 1)
		{
			GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Resurgence, -1, string.Empty, string.Empty);
			RecurrentSuccess();
		}
		else
		{
			// On first click the handler sets the dialog delegate to null, so it runs once and
			// other subscribers are removed too; only an OK answer starts the purchase.
			CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate += (isOK) =>
			{
				CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
				
				if(isOK)
				{
					SureToBuyRevive();
				}
			};
			
			CommonDialogMgr.Instance.OpenCommonDialogUI("R饮料不足,是否花费2元购买?");
		}
    }
	
	private void SureToBuyRevive()
	{
		SkyNet.PurchaseProduct("1");
	}

    void FadeOuObjFinsh()
    {
        CloseWndResurrectUI();
        IngameUIMgr.Instance.OpenIngameMainUI(false);
		IngameUIMgr.Instance.ControlCollider(true);
        IngameUIMgr.Instance.ShowReurrectSuccessEffect(this.transform.position, false);
    }

    private void RecurrentSuccess()
    {
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Resurgence, false, 1f, 1f, false);
        // Shrinks the window to near zero, then FadeOuObjFinsh closes it and restores the in-game
        // UI. CloseWndResurrectUI sets the scale back to one, so the next open starts at full
        // size.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one * 0.00001f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack, "oncomplete", "FadeOuObjFinsh", "oncompletetarget", this.gameObject));
		mHeidiColor.a = 0;
		mHeidi.color = mHeidiColor;
        mCloseBtn.SetActive(false);
        mResurrectBtn.SetActive(false);
		
        GamePlayer.SharedInstance.FightSuccess();
        GamePlayer.SharedInstance.nResurgenceTimes++;

		GameController.SharedInstance.IsGuidingTearCard = false;
		GameController.SharedInstance.IsGuideingAvoidTearCard = false;

		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
		{
			BossManager.Instance.ClearWeapons();
		}
    }


    /// <summary>
    /// Declining closes this window and the main in-game UI, checks whether a moving box can be
    /// caught, then reports the fight as failed.
    /// </summary>
    private void OnClickCloseBtn(GameObject go)
    {
        CloseWndResurrectUI();
		IngameUIMgr.Instance.CloseIngameMainUI();
		
		MovingBoxMgr.ShareInstance.CheckIsCanCatchBox();
		
		GamePlayer.SharedInstance.FightFail();
    }

    /// <summary>
    /// 打开UI窗口
    /// </summary>
    public void OpenWndResurrectUI()
    {
        NGUITools.SetActive(this.gameObject, true);

		SetMMLayout();
		SetLeftTime();
		
		setLevelProgressUI();
    }

	private void setLevelProgressUI()
	{
		if(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
		{
			int fubenId = GameLevelMgr.SharedInstance.LevelToPlay;
			FubenConfigData fubenData = null;
			int totalMeter = 0;
			if(LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(fubenId, out fubenData))
			{
				totalMeter = fubenData.nLevelLength;
			}
			else
			{
				Debug.LogError("not find level data level id : " + fubenId);
			}
			// Distance is cut to whole meters and clamped at zero. For example, a 1500-meter level
			// with 1320.7 traveled shows 180M. Without a config entry, totalMeter stays 0 and the
			// label shows 0M.
			int leftMeter = totalMeter - (int)GameController.SharedInstance.DistanceTraveled;
			if(leftMeter < 0)
			{
				leftMeter = 0;
			}
			
			mLeftMeterStaticLabel.gameObject.SetActive(true);
			mMeterLabel.gameObject.SetActive(true);
			
			mMeterLabel.text = leftMeter + "M";
		}
		else
		{
			mLeftMeterStaticLabel.gameObject.SetActive(false);
			mMeterLabel.gameObject.SetActive(false);
		}
	}
	
	private void SetLeftTime()
	{		
		// Shows revives left out of three; after one revive, nResurgenceTimes is 1 and the label
		// reads 2.
		mResurrectTimeLabel.text = "" + (3 - GamePlayer.SharedInstance.nResurgenceTimes);
	}

    /// <summary>
    /// 关闭UI窗口
    /// </summary>
    public void CloseWndResurrectUI()
    {
        NGUITools.SetActive(this.gameObject, false);
		gameObject.transform.localScale = Vector3.one;
    }


    public bool GetIsActive()
    {
        return gameObject.active;
    }

	private void OnSkyNetPurchaseReliveSuccess(string productId)
	{
		// Reacts only to the product id that SureToBuyRevive requests; the purchase is then
		// recorded in the profile and serialized.
		if(productId == "1")
		{
			RecurrentSuccess();
			
			GameProfile.SharedInstance.HasBoughtRevive = true;
			GameProfile.SharedInstance.Serialize();
		}
	}
	
	private void OnSkyNetPurchaseReliveFailed(string productId)
	{
		
	}

	private void SetMMLayout()
	{
	}
}
