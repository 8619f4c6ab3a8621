/*
 * Shows the settlement window after a run. OpenWndSettlementUI activates it, computes the boosted
 * score, spawns reward and ranking rows from prefabs under Resources, updates player counters and
 * saves the profile. Spawned rows are tracked in two lists whose counts decide each new row's
 * position. CloseWndSettlementUI therefore runs Clear, so the next open starts from index 0. The
 * buttons either restart the run or return to character selection, and both close the window.
 * WndSettlementUIMgr is the lazily loaded singleton through which other code reaches the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class WndSettlementUI : MonoBehaviour {
	const string RankItemPath = "UI/RankItem";
	/// <summary>
	/// Row n sits at y = n * -40, so the third row is at -80.
	/// </summary>
	const float offsetY = -40;

	const string GetThingsItemPath = "UI/GetThingsItem";
	const float GetThingsOffsetY = -40;
    const float GetThingsOffsetX = 130f;
	/// <summary>
	/// Reward items fill a first row of four, 130 apart, then continue on a second row at y = -40
	/// from x = 0; index 8 and later keep extending that row, e.g. index 9 lands at x = 650.
	/// </summary>
	const int columnCount = 4;

	public UILabel ScoreLabel;
	public UISprite ScoreTitle;
	public GameObject runAgainButton;
	public GameObject exitButton;
    public UISprite playerPhoto;
	public UISprite modeTitleShow;
	public Transform RankListRoot;
	public UIScrollView mDragPanel;
	public Transform GetThingsRoot;

	/// <summary>
	/// Rows spawned since the last Clear; the count gives the next row's index.
	/// </summary>
	List<RankItem> mRankItems = new List<RankItem>();
	List<GetThingsItem> mGetThingsItems = new List<GetThingsItem>();

	void Start () {
		addUIEventListener ();
	}

	void addUIEventListener() {
		UIEventListener.Get (runAgainButton).onClick += OnRunAgainBtn;
		UIEventListener.Get (exitButton).onClick += OnExitBtn;
	}

	/// <summary>
	/// Loads and instantiates the prefab on every call, parents it under RankListRoot with identity
	/// rotation and unit scale, then fills it from data; without a RankItem component it logs an
	/// error and returns null before the list add.
	/// </summary>
	RankItem InstanceRankItem( RankingInfoData data ) {
		GameObject itemGo = Instantiate( Resources.Load( RankItemPath ) ) as GameObject;
		int curCount = mRankItems.Count;

		itemGo.transform.parent = RankListRoot;
		itemGo.transform.localPosition = new Vector3( 0, curCount * offsetY, 0 );
		itemGo.transform.localRotation = Quaternion.identity;
		itemGo.transform.localScale = Vector3.one;

		RankItem item = itemGo.GetComponent<RankItem>();
		if( item == null ) {
			Debug.LogError( "not find RankItem path = UI/RankItem" );
			return null;
		}

		item.RankItemDataUpdate( data );

		mRankItems.Add( item );

		return item;
	}

	GetThingsItem InstanceGetThingsItem( GetThingInfoData data ) {
		GameObject itemGo = Instantiate( Resources.Load( GetThingsItemPath ) ) as GameObject;
		int curCount = mGetThingsItems.Count;

        itemGo.transform.parent = GetThingsRoot;
        float itemGoX = curCount * GetThingsOffsetX;
        float itemGoY = 0;
        if (curCount >= columnCount)
        {
            itemGoX = (curCount - columnCount) * GetThingsOffsetX;
            itemGoY = GetThingsOffsetY;
        }

        itemGo.transform.localPosition = new Vector3(itemGoX, itemGoY, 0);
        itemGo.transform.localRotation = Quaternion.identity;
        itemGo.transform.localScale = Vector3.one;

		GetThingsItem item = itemGo.GetComponent<GetThingsItem>();
		if( item == null ) {
			Debug.LogError( "not find GetThingsItem path = UI/GetThingsItem" );
			return null;
		}
		
		item.GetThingsItemDataUpdate( data );
		
		mGetThingsItems.Add( item );
		
		return item;
	}

	/// <summary>
	/// The game camera is re-enabled, and the shadow camera follows projectedShadowsEnabled, before
	/// the window closes and the run restarts.
	/// </summary>
	void OnRunAgainBtn( GameObject go ) {
        //镜头正常移动
        if (GameCamera.SharedInstance != null)
        {
            GameCamera.SharedInstance.enabled = true;
            if (GamePlayer.SharedInstance != null && GamePlayer.SharedInstance.ShadowCamera != null)
            {
                GamePlayer.SharedInstance.ShadowCamera.enabled = GameController.SharedInstance.projectedShadowsEnabled();
            }
        }

        //关闭结算界面
        CloseWndSettlementUI();

        //再玩一次
        GameController.SharedInstance.OnRestartClickedUI();

        // In the new camera mode the restarted game is paused and the starting temple, when
        // present, is started.
        if (GameCamera.SharedInstance.mIsNewCamera)
        {
            GameController.SharedInstance.IsPaused = true;
            if (GameController.SharedInstance.mStartingTemple != null)
            {
                GameController.SharedInstance.mStartingTemple.StartTemple();
            }
        }
	}

	void OnExitBtn( GameObject go ) {
        GameCamera.SharedInstance.Reset();
        GainAttributeTipMgr.Instance.CloseAllItem();
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        CloseWndSettlementUI();
	}

	void UpdateData() {
        int score =  GamePlayer.SharedInstance.Score;
        CharacterStats charStat = GameProfile.SharedInstance.GetActiveCharacter();
        if (charStat != null)
        {
            // addScorePercent is in ten-thousandths: 1500 gives 0.15, so a score of 999 becomes
            // CeilToInt(1148.85) = 1149.
            float addPercent = (float)charStat.addScorePercent / 10000.0f;
            score = Mathf.CeilToInt(score * (1 + addPercent));
        }

		SetScore( score );
        SetGetThingsList();
		SetPlayerPhoto ();
        SetRankingList();
	}

    void SetGetThingsList()
    {
        //加载金币
        if (GamePlayer.SharedInstance.CoinCountTotal > 0)
        {
            InstanceGetThingsItem(new GetThingInfoData { count = GamePlayer.SharedInstance.CoinCountTotal });
        }
        InstanceGetThingsItem(new GetThingInfoData { type = GetThingsItemType.CatchAnimal, count = 15 });
        InstanceGetThingsItem(new GetThingInfoData { type = GetThingsItemType.Medal3, count = 54 });
        InstanceGetThingsItem(new GetThingInfoData { type = GetThingsItemType.Medal1, count = 35 });
        InstanceGetThingsItem(new GetThingInfoData { type = GetThingsItemType.Medal5, count = 60 });
    }

    void SetRankingList() {
        List<RankingInfoData> rankDataList = GameProfile.SharedInstance.Player.RankData;

        if (rankDataList != null)
        {
            foreach (RankingInfoData item in rankDataList)
            {
                RankItem rank = InstanceRankItem(item);
            }

            if (mDragPanel != null)
            {
                // Four or more ranking rows set the scroll view's vertical drag amount to 1, fewer
                // set it to 0; the threshold reuses columnCount.
                if (rankDataList.Count >= columnCount)
                {
                    mDragPanel.SetDragAmount(0, 1, false);
                }
                else
                {
                    mDragPanel.SetDragAmount(0, 0, false);
                }
            }
        }


    }

    void SetScore(int score)
    {
        if (ScoreLabel == null || ScoreTitle == null)
        {
            return;
        }

        // Groups thousands with commas, e.g. 1234567 becomes "1,234,567", and 0 still shows "0".
        ScoreLabel.text = string.Format("{0:#,###0}", score);
    }

    void SetPlayerPhoto()
    {
        if (playerPhoto == null)
        {
            return;
        }

        // resourceId stays -1 when the active character has no config entry, and any value other
        // than 0 or 1 leaves the photo as it was.
        int resourceId = -1;
        int characterId = GameProfile.SharedInstance.Player.activePlayerCharacter;
        Dictionary<int, CharacterInitData> characterInitMap = LoadConfigMgr.Instance.mDicCharaterInitData;

        if (characterInitMap.ContainsKey(characterId))
        {
            CharacterInitData data = characterInitMap[characterId];
            resourceId = data.nRankingHeadID;
        }

        if (resourceId == 0)
        {
            playerPhoto.spriteName = "playerPhoto2001";	
			playerPhoto.transform.localPosition = new Vector3(-20.3f, 18.5f, 0);	
			playerPhoto.transform.localScale = new Vector3(240f,256f,1);		
        }
        else if (resourceId == 1)
        {
            playerPhoto.spriteName = "playerPhoto2002";	
			playerPhoto.transform.localPosition = new Vector3(-59.8f, 46.5f, 0);	
			playerPhoto.transform.localScale = new Vector3(300f,234f,1);		
        }
    }

	/// <summary>
	/// Game types outside the three cases keep the previous sprite.
	/// </summary>
	void SetModeTitleShow() {
		if(modeTitleShow == null) {
			return;
		}

		GameType showType = GamePlayer.SharedInstance.mCurrentGameType;

		switch( showType ) {
			case GameType.GameType_Nomal :
				modeTitleShow.spriteName = "mode_Normal";
				break;
			case GameType.GameType_FastSpeed :
				modeTitleShow.spriteName = "mode_Speed";
				break;
			case GameType.GameType_Diff :
				modeTitleShow.spriteName = "mode_Hell";
				break;
		}
	}

	/// <summary>
	/// Destroying the objects and emptying both lists resets the counts that position new rows.
	/// </summary>
	void Clear() {
		foreach(RankItem item in mRankItems ) {
			GameObject.Destroy( item.gameObject );
		}

		mRankItems.Clear ();

		foreach(GetThingsItem item in mGetThingsItems ) {
			GameObject.Destroy( item.gameObject );
		}
		
		mGetThingsItems.Clear ();
	}

	/// <summary>
	/// UpdateData reads the score and coins before the player counters are updated and the profile
	/// is saved; the mode title is set last.
	/// </summary>
	public void OpenWndSettlementUI() {
		NGUITools.SetActive( gameObject, true );
		UpdateData();

        GamePlayer.SharedInstance.AddNameBrandNum();
        GamePlayer.SharedInstance.UpdataGameActiveData();
        GamePlayer.SharedInstance.UpdataDayTaskData();
        GamePlayer.SharedInstance.UpdataGameType();

        GameProfile.SharedInstance.Serialize();

		SetModeTitleShow ();
	}

	public void CloseWndSettlementUI() {
		NGUITools.SetActive (gameObject, false);
		Clear ();
	}
}

public class WndSettlementUIMgr : MonoBehaviour
{	
    private static WndSettlementUIMgr instance = null;
    public	WndSettlementUI mWndSettlementUI;
	
	/// <summary>
	/// The first access loads the dialog through UIDialogMgr and caches its component; Open and
	/// Close here do nothing while mWndSettlementUI is unassigned.
	/// </summary>
	public static WndSettlementUIMgr Instance
	{
		get {
			if(instance == null)
			{
				GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndSettlementUIMgr);
				instance = go.GetComponent<WndSettlementUIMgr>();
			}
			return instance; 
		}
	}

    public void OpenWndSettlementUI()
    {
	    if(mWndSettlementUI != null)
	    {
		    mWndSettlementUI.OpenWndSettlementUI();
	    }
    }
	
	public void CloseWndSettlementUI()
	{
	    if(mWndSettlementUI != null)
		{
			mWndSettlementUI.CloseWndSettlementUI();
		}
	}
}
