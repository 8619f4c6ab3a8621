/*
 * Drives the post-game achievement panel and its navigation buttons. GetChangedData compares
 * pre-game achievement records with a snapshot of the current ones and fills two parallel lists.
 * Open then clears old rows and, after the frame ends, builds one GameOverAchieveItem per pair.
 * Rows call DeleteItem to fade, shrink and leave the grid. Play-again spends one energy; if none
 * is left, it first subscribes to the purchase events and buys energy. The other buttons hide this
 * panel and hand the target window a callback that reopens it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class PELRIMEXGameOverAchievementUIMgr : MonoBehaviour {

	static string ItemPrefabPath = "UI/GameOverAchieveItem";
	[SerializeField]
	UIGrid mGrid;
	[SerializeField]
	GameObject mbtnBack;
	[SerializeField]
	GameObject mStartAgain;
	[SerializeField]
	GameObject mCharacterUp;
	[SerializeField]
	GameObject mPropUp;
	[SerializeField]
	GameObject mBuyProp;
	/// <summary>
	/// fromData and toData are parallel: index i in each describes the same achievement before and
	/// after the game.
	/// </summary>
	List<AchievementData> fromData = new List<AchievementData>();
	List<AchievementData> toData = new List<AchievementData>();
	List<GameOverAchieveItem> gridItems;

	static PELRIMEXGameOverAchievementUIMgr _instance;
	int totalScore;
	int totalCoin;
	public FingerTip mFingerTip;

	void Awake()
	{
		UIEventListener.Get (mbtnBack).onClick += OnClickBack;
		UIEventListener.Get (mStartAgain).onClick += OnClickStartAgain;
		UIEventListener.Get (mCharacterUp).onClick += OnClickCharacterUp;
		UIEventListener.Get (mPropUp).onClick  += OnClickPropUp;
		UIEventListener.Get (mBuyProp).onClick += OnClickBuyProp;
	}

	public void OnClickBack(GameObject go)
	{
		Close ();
		WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI ();
	}
	void NextGameSuccess()
	{
		PELRIMEXCullPanelMgr.Instance.OpenPELRIMEXCullPanelUI(PlayerAngainGame,Close);
	}
	void OnSkyNetAngainSuccess(string productsId)
	{
		// Both handlers unsubscribe on either outcome, so a later purchase elsewhere does not
		// restart the game.
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetAngainSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetAngainFailed;

		NextGameSuccess ();
	}
	void OnSkyNetAngainFailed(string productsId)
	{
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetAngainSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetAngainFailed;
	}
	void PlayerAngainGame()
	{
		string strText =  DsTrack.GetMoneySDKText(eStatisticsSDK.SDK_Statistics_PELRIMEXGameOverAchievementUIMgr_OnClickStartAgain);
		// Spends one energy for the new run and saves at once.
		GameProfile.SharedInstance.Player.AddGameMoney (eItemType.ItemType_Energy, -1, strText);
		GameProfile.SharedInstance.Serialize ();
		if (GameCamera.SharedInstance != null) {

			GameCamera.SharedInstance.enabled = true;
			if (GamePlayer.SharedInstance != null && GamePlayer.SharedInstance.ShadowCamera != null)
				GamePlayer.SharedInstance.ShadowCamera.enabled = GameController.SharedInstance.projectedShadowsEnabled();
		}
		GameController.SharedInstance.OnRestartClickedUI();
		// With the new camera the game is paused and the starting temple sequence is started
		// instead.
		if (GameCamera.SharedInstance.mIsNewCamera) {
			GameController.SharedInstance.IsPaused = true;
			if(GameController.SharedInstance.mStartingTemple != null)
			{
				GameController.SharedInstance.mStartingTemple.StartTemple ();
				GameController.SharedInstance.mStartingTemple.SetOpenGameTemple (true);
			}
		}
		AudioManager.SharedInstance.PlayBackgroundMusic (AudioManager.Sound_List.Bg_InGame, 0.3f);
	}
	void OnClickStartAgain(GameObject go)
	{
		PlayerStats ps = GameProfile.SharedInstance.Player;
		if (ps != null) {
			// Example: 0 energy gives 1 - 0 = 1 unit to buy; the purchase result comes back
			// through the subscribed handlers.
			if (ps.energyCount - 1 < 0) {
				SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetAngainSuccess;
				SkyNetSDKController.PurchaseFailedEvent += OnSkyNetAngainFailed;
				PlayerStats player = GameProfile.SharedInstance.Player;
				int needEnergyCount = 1 - player.energyCount;
				string payCode = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Energy, needEnergyCount);
				SkyNet.PurchaseProduct (payCode);
				return;
			}
		}
		NextGameSuccess ();
	}

	void OnClickCharacterUp(GameObject go)
	{
		PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI ();
		// myOpen becomes the back target of the opened window, and the shop's back target reopens
		// that window.
		PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = myOpen;
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;
		this.gameObject.SetActive (false);
		WndCharacterSelectUIMgr.Instance.OpenBg (true);

	}

	void OnClickPropUp(GameObject go)
	{
		PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI ();
		PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = myOpen;
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPropsMainUI;
		this.gameObject.SetActive (false);
		WndCharacterSelectUIMgr.Instance.OpenBg (true);
		Close ();
	}

	void OnClickBuyProp(GameObject go)
	{
		PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI ();
		PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = myOpen;
		PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI;
		this.gameObject.SetActive (false);
		WndCharacterSelectUIMgr.Instance.OpenBg (true);
		Close ();
	}

	public static PELRIMEXGameOverAchievementUIMgr Instance
	{
		get
		{
			// Lazily loads the dialog on first access and caches its component.
			if(_instance == null)
			{
				GameObject UIObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXGameOverAchievementUIMgr);
				_instance = UIObject.GetComponent<PELRIMEXGameOverAchievementUIMgr>();
			}
			
			return _instance;
			
		}
	}

	void myOpen()
	{
		NGUITools.SetActive (gameObject, true);
		WndCharacterSelectUIMgr.Instance.CloseBg ();
		mFingerTip.Open ();
	}

	public void Open(int tS,int tC)
	{
		totalScore = tS;
		totalCoin = tC;

		NGUITools.SetActive (gameObject, true);
		// Smooth animation is off so the new rows snap into place; DeleteItem turns it back on for
		// removals.
		mGrid.animateSmoothly = false;
		if (gridItems != null && gridItems.Count > 0) {
			// Each pass destroys and removes the first row until the list is empty.
			while(gridItems.Count > 0)
			{
				Destroy(gridItems[0].gameObject);
				gridItems[0] = null;
				gridItems.Remove(gridItems[0]);
			}
		}
		// The items are built a frame later by InitGridItem, from the lists filled by
		// GetChangedData beforehand.
		StartCoroutine ("InitGridItem");
		mFingerTip.Open ();
	}

	public void DeleteItem(GameOverAchieveItem item)
	{
		if (gridItems.Contains (item)) {
			// The fade runs alongside the 0.4 s scale-down; the row is destroyed and dropped from
			// the list when the scale ends.
			item.GetComponent<TweenAlpha>().enabled = true;
			item.GetComponent<TweenAlpha>().Play();
			StartCoroutine(ISingleton<MyTweenManager>.Instance.ScaleGameObject(item.transform,0.4f,new Vector3 (1f, 0, 1f),()=>{
				Destroy(item.gameObject);
				gridItems.Remove(item);
				StartCoroutine(waitToReposition());
			}));
		}
	}

	IEnumerator waitToReposition()
	{
		// Waits for the frame to end so the destroyed row is gone before the grid lays out again.
		yield return new WaitForEndOfFrame ();
		mGrid.animateSmoothly = true;
		mGrid.repositionNow = true;
	}

	public void Close()
	{
		if (gameObject.activeSelf) {
			NGUITools.SetActive (gameObject, false);
		}
	}

	public int GetChangedData()
	{
		int nAchieveNum = 0;
		PlayerStats ps = GameProfile.SharedInstance.Player;
		// The lists are rebuilt on each call, so repeated calls do not accumulate entries.
		fromData = new List<AchievementData>();
		toData = new List<AchievementData>();
		if (ps != null) {
			int nfromAchieveNum = ps.mAchieveMgr.UnFinshAchieves.Count;
			List<AchievementData> massFromData = new List<AchievementData>();
			for (int i =0;i < nfromAchieveNum;i++) {
				// Clones snapshot the current state, so the edits below leave the live unfinished
				// list unchanged.
				AchievementData achieveItem = ps.mAchieveMgr.UnFinshAchieves [i].Clone;
				massFromData.Add (achieveItem);
			}

			
			foreach (AchievementData item in ps.mAchieveMgr.PreGameAchieveData) {
				AchievementData achieveItem = null;
				foreach (AchievementData massItem in massFromData) {
					if (massItem.nAchieveID == item.nAchieveID) {
						// Finished now: the after copy is forced to full so its bar ends at 100%.
						if (massItem.eState == eAchieveState.eAchieveState_Finsh) {
							achieveItem = massItem;
							achieveItem.nFinshTimes = achieveItem.nTotleTimes;
							if (!massItem.bAddUpNext) {
								// Without carry-over, the before value resets to full if it was
								// already finished or 0 otherwise. Example: pre-game 3/10 becomes
								// 0/10, so the bar runs from empty. This edits the pre-game object
								// itself.
								item.nFinshTimes = item.eState == eAchieveState.eAchieveState_Finsh ? item.nTotleTimes : 0;
							}
						}
						else 
						if (massItem.nFinshTimes > item.nFinshTimes ) {
							if (massItem.bAddUpNext) {
								achieveItem = massItem;
							} else {
								achieveItem = null;
							}
						}
						else
							achieveItem = null;
						break;
					}
				}

				if (achieveItem != null) {
					// The pre-game object is stored directly and the clone is stored as the after
					// value.
					fromData.Add (item);
					toData.Add(achieveItem);
					nAchieveNum ++;
				}
			}
		} 
		return nAchieveNum;
	}

	IEnumerator InitGridItem()
	{
		// Building after the frame ends lets the rows be created before the grid is laid out with
		// Reposition.
		yield return new WaitForEndOfFrame ();
		gridItems = new List<GameOverAchieveItem> ();
		for (int i =0;i < fromData.Count ;i++) {
			GameOverAchieveItem item = NGUITools.AddChild (mGrid.gameObject, Resources.Load (ItemPrefabPath, typeof(GameObject)) as GameObject).GetComponent<GameOverAchieveItem>();
			item.setData(fromData[i],toData[i]);
			gridItems.Add(item);
		}
		mGrid.Reposition ();
	}
}
