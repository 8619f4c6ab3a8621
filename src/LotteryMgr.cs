/*
 * Runs a lottery dialog: LotteryNet supplies base lottery data, and the code either rebuilds
 * lotteryVo from JSON cached in PlayerPrefs (same version) or adopts the fetched data (new
 * version) before showing a tab's buttons and prizes. The common panel (mComonObj active) and the
 * entity panel share the same load path, lotteryVo, lotteryMap and curLotteryBtn. A draw checks
 * the balance or starts a purchase that retries the draw on success, then OnLotteryCallback
 * deducts cost, grants awards, saves the profile, animates and tracks. lotteryMap must be built by
 * initLotteryMap before marquee captions or draw results index it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;


public class LotteryMgr : UIBaseDialog {
	/// <summary>
	/// PlayerPrefs key holding the raw JSON of the last fully saved base data, read back when the
	/// server version equals LotteryNet.Instance.LotteryVersion.
	/// </summary>
	private const string Lottery_Base_Data_key = "Lottery_Base_Data";
	
	private static LotteryMgr inc;
	
	/// <summary>
	/// Static copy of lotteryVo, refreshed by both FillData and OnLoadData.
	/// </summary>
	public static LotteryVo g_lotteryVo;
	
	public UnityEngine.GameObject integraGroup;
	public UILabel integraLabel;
	public UserMessageUI UserInfoUpatePanel;
	public GameObject parent;
	public GameObject rollLeft;
	public MoveUtil lastOne;
	public LotteryBtn btn1;
	public LotteryBtn btn2;
	public LotteryVo lotteryVo;
	public UIGrid grid;
	public UIScrollView itemPanel;
	public GameObject itemTemplate;
	/// <summary>
	/// Keyed by LotteryItem.id and rebuilt by initLotteryMap; ids must be unique because
	/// Dictionary.Add throws on a duplicate key.
	/// </summary>
	public Dictionary<int, LotteryItem> lotteryMap = new Dictionary<int, LotteryItem>();
	/// <summary>
	/// Rewards of the latest draw; cleared at the start of OnLotteryCallback and shown by
	/// OpenPrizeShow.
	/// </summary>
	private List<PrizeShowData> PrizeDatas = new List<PrizeShowData>(); // 所有获得战利品集合
	/// <summary>
	/// Button of the draw in progress; purchase success handlers reuse it to retry, and
	/// OnLotteryCallback reads its cost_by and cost_count.
	/// </summary>
	private LotteryBtn curLotteryBtn;
	
	public UIToggle mDiamondToggle;
	public UIToggle mIntegralToggle;
	public GameObject mAwardPanel;
	public UILabel mAwardNumLabel;
	/// <summary>
	/// Entity prize images still downloading; initLotteryMap waits for this to reach 0 before
	/// persisting the new version.
	/// </summary>
	private int mEntityCount = 0;
	
	public EntityAwardCheckPanel mEntityAwardCheckPanel;
	public EntityAwardMainUI mEntityLotteryMainUI;
	public GameObject mComonObj;
	
	/// <summary>
	/// One-shot callback from FillLotteryData, invoked and cleared once FillData has set lotteryVo.
	/// </summary>
	System.Action mUpdataTip = null;
	public List<GameObject> mTableCicles;
	public List<GameObject> mButtonCicles;
	/// <summary>
	/// True while the first-open free draw is pending; it skips the balance check in OnLottery and
	/// the cost deduction in OnLotteryCallback.
	/// </summary>
	private bool mIsFree = false;
	
	/// <summary>
	/// Marquee templates where {0} is the winner's nickname and {1} the prize name; nextCaption
	/// picks one at random per caption.
	/// </summary>
	private static string[] captionTips = new string[] {
		"恭喜[ffff00]{0}[-]刚刚获得了[ffff00]{1}[-]，你也来露一手吧！      " ,
		"天哪！[ffff00]{0}[-]真是人品大爆发，居然拿到[ffff00]{1}[-]！      ",
		"[ffff00]{1}[-]居然让[ffff00]{0}[-]给拿到了，你也快来试试！      " ,
		"[ffff00]{0}[-]寻宝寻得[ffff00]{1}[-]，太不可思议了！      ",
		"这绝对是逆袭！[ffff00]{0}[-]拿到了[ffff00]{1}[-]！      " ,
	};
	
	/// <summary>
	/// Set by OpenEntityLottery and invoked once with whether loading succeeded, then cleared.
	/// </summary>
	private System.Action<bool> mOpenEntityEnd;
	
	/// <summary>
	/// Set by OpenChangeLottery; receives false on a failed load and true after the common panel
	/// opens; cleared by Close and Back.
	/// </summary>
	private System.Action<bool> OnChangeToLotteryCallBack;
	/// <summary>
	/// When set, Back invokes it once instead of reopening character select; doChangeToIntegral
	/// sets it.
	/// </summary>
	public System.Action mCloseToBackCallBack;
	
	/// <summary>
	/// 单列
	/// </summary>
	public static LotteryMgr Instance
	{
		// Loads the dialog prefab on first access and leaves it inactive; OnLoadData activates it
		// once data arrives.
		get
		{
			if (inc == null)
			{
				GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_LuckDrawUI);
				inc = obj.GetComponent<LotteryMgr>();
				NGUITools.SetActive(obj, false);
			}
			return inc;
		}
	}
	
	public void OpenUserInfoUpdateUI()
	{
		UserInfoUpatePanel.OpenUserMessageUI();
	}
	
	/// <summary>
	/// Resets to the common panel: StopAllCoroutines also ends the marquee loop and any pending
	/// image downloads, so mEntityCount is zeroed to match before data is requested again.
	/// </summary>
	public void Open()
	{
		mEntityLotteryMainUI.CloseEntityLotteryUI();
		mComonObj.gameObject.SetActive(true);
		mEntityAwardCheckPanel.Close();
		StopAllCoroutines();
		mEntityCount = 0;
		integraGroup.SetActive(false);
		LotteryNet.Instance.LoadBaseLotteryData(OnLoadData);
	}
	
	/// <summary>
	/// Same reset as Open but hides mComonObj, so OnLoadData skips the common-panel setup and
	/// OnLoadEntityData opens the entity UI instead.
	/// </summary>
	public void OpenEntityLottery(System.Action<bool> openActionEnd = null)
	{
		mComonObj.gameObject.SetActive(false);
		mEntityAwardCheckPanel.Close();
		StopAllCoroutines();
		mEntityCount = 0;
		integraGroup.SetActive(false);
		mOpenEntityEnd = openActionEnd;
		LotteryNet.Instance.LoadBaseLotteryData(OnLoadEntityData);
	}
	
	/// <summary>
	/// Refreshes lotteryVo and g_lotteryVo without showing the dialog; the wait UI is hidden right
	/// after the request is made.
	/// </summary>
	public void FillLotteryData(System.Action updataTip)
	{
		mUpdataTip = updataTip;
		LotteryNet.Instance.LoadBaseLotteryData(FillData, null, false);
		CommonDialogMgr.Instance.WaitUI(false);
	}
	
	private void FillData(LotteryVo info)
	{
		if(info == null)
		{
			return;
		}
		
		// Same version: rebuild from the cached JSON. Otherwise info is used as received and the
		// announcement image cache is cleared; unlike OnLoadData, neither the version nor the JSON
		// is persisted here.
		if (info.version.Equals(LotteryNet.Instance.LotteryVersion)) 
		{
			string hastable = PlayerPrefs.GetString(Lottery_Base_Data_key);
			Hashtable ht = (Hashtable)MiniJSON2.jsonDecode(hastable);

			lotteryVo = (LotteryVo)Hashtable2Bean.toBean(ht, typeof(LotteryVo));
		} else {
			lotteryVo = info;
			EntityAwardCache.deleteAnnouncementImageCache();
		}
		g_lotteryVo = lotteryVo;
		if(mUpdataTip != null)
		{
			mUpdataTip();
			mUpdataTip = null;
		}
	}
	
	public void Close()
	{
		// Returning when already inactive avoids replaying the close sound and clearing callbacks
		// twice.
		if(gameObject.activeSelf == false)
		{
			return;
		}
		AudioManager.SharedInstance.PlaySound( AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f, false);
		NGUITools.SetActive(gameObject, false);
		OnChangeToLotteryCallBack = null;
		mCloseToBackCallBack = null;
	}
	
	public void Back()
	{
		if(gameObject.activeSelf == false)
		{
			return;
		}
		AudioManager.SharedInstance.PlaySound( AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f, false);
		NGUITools.SetActive(gameObject, false);
		
		// Without a one-shot callback, Back falls through to the character select screen.
		if(mCloseToBackCallBack == null)
		{
			WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
		}
		else
		{
			mCloseToBackCallBack ();
			mCloseToBackCallBack = null;
		}
		OnChangeToLotteryCallBack = null;
		 
	}
	
	/// <summary>
	/// The entity UI opens only when loading succeeded; OnLoadData has already reported the result
	/// through mOpenEntityEnd.
	/// </summary>
	private void OnLoadEntityData(LotteryVo info)
	{
		OnLoadData(info);
		if(info != null)
		{
			mEntityLotteryMainUI.OpenEntityLotteryUI();
		}
	}
	
	/// <summary>
	/// A null info means loading failed: both pending callbacks get false and the dialog stays as
	/// it was.
	/// </summary>
	public void OnLoadData(LotteryVo info)
	{
		if(info == null)
		{
			if(OnChangeToLotteryCallBack != null)
			{
				OnChangeToLotteryCallBack (false);
			}
			
			if(mOpenEntityEnd != null)
			{
				mOpenEntityEnd (false);
				mOpenEntityEnd = null;
			}
			return;
		}
		
		if(mOpenEntityEnd != null)
		{
			mOpenEntityEnd (true);
			mOpenEntityEnd = null;
		}
		
		// isLoad is true only for a new version, so initLotteryMap downloads entity images and
		// saves the version and JSON after they finish.
		bool isLoad = false;
		if(info.version.Equals(LotteryNet.Instance.LotteryVersion))
		{
			string hastable = PlayerPrefs.GetString(Lottery_Base_Data_key);
			Hashtable ht = (Hashtable)MiniJSON2.jsonDecode(hastable);

			lotteryVo = (LotteryVo)Hashtable2Bean.toBean(ht, typeof(LotteryVo));
		}
		else
		{
			// Parsing info.json here means the same JSON, saved later by initLotteryMap, rebuilds
			// an identical lotteryVo on the next same-version load.
			lotteryVo = (LotteryVo)Hashtable2Bean.toBean((Hashtable)MiniJSON2.jsonDecode(info.json), typeof(LotteryVo));
			isLoad = true;
			EntityAwardCache.deleteAnnouncementImageCache();
		}
		g_lotteryVo = lotteryVo;
		// Makes this the current dialog and closes character select while keeping its background
		// shown.
		UIDialogMgr.Instance.mCurrentDialog = inc;
		WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);
		WndCharacterSelectUIMgr.Instance.OpenBg(true);
		AudioManager.SharedInstance.PlaySound( AudioManager.Sound_List.Window_Open_Close, false, 1f, 1f, false);
		gameObject.SetActive(true);	
		if(mComonObj.activeSelf)
		{
			NGUITools.SetActive(gameObject, true);
		}
		
		// The coroutine runs synchronously up to its first yield, which comes after the map loop,
		// so lotteryMap is already filled when showInfo and the marquee below need it.
		StartCoroutine(initLotteryMap(info,isLoad));
		// The diamond tab is the default, matching showInfo with button2 and type "2" below.
		mDiamondToggle.value = true;
		mAwardPanel.gameObject.SetActive(false);
		if(mComonObj.activeSelf)
		{
			showInfo(lotteryVo.button2, lotteryVo.lottery, "2");
			LotteryNet.Instance.Marquee(OnMarqueeCallback);
			if(OnChangeToLotteryCallBack != null)
			{
				OnChangeToLotteryCallBack (true);
			}
			
			// Refreshes only the tab circles of all three currency tabs; the diamond button
			// circles were already set inside showInfo.
			UpdateCircle(LotteryType.LotteryType_Diamond, false);
			UpdateCircle(LotteryType.LotteryType_Integral, false);
			UpdateCircle(LotteryType.LotteryType_Coin, false);
		}
		
	}
	
	
	
	/// <summary>
	/// The callback runs only on success, but the count is decremented either way so
	/// initLotteryMap's wait loop ends even when a download fails.
	/// </summary>
	private IEnumerator downLoadEntityPicture(int EntiyID, string url, System.Action<Texture2D, int> cb)
	{
		WWW www = new WWW(url);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			cb(www.texture, EntiyID);
			www.Dispose();
		}
		mEntityCount--;
	}
	
	private void WriteImgForLoacal(Texture2D tex, int EntiyID)
	{
		EntityAwardCache.saveImageToLocal(tex, EntiyID);
	}
	
	/// <summary>
	/// When isSaveNow, every type 6 item adds to mEntityCount and starts an image download saved
	/// under its award_id. For example, three such items give a count of 3, and the loop yields
	/// each frame until all three finish, then stores version and JSON. If Open stops this
	/// coroutine first, nothing is saved and the next load sees the version mismatch again.
	/// </summary>
	private IEnumerator initLotteryMap(LotteryVo info, bool isSaveNow)
	{
		lotteryMap.Clear();
		if(lotteryVo.lottery != null)
		{
			foreach(LotteryItem item in lotteryVo.lottery)
			{
				lotteryMap.Add(item.id, item);
				if(isSaveNow)
				{
					if( item.type == 6) mEntityCount++;
					if( item.type == 6)
					{
						StartCoroutine(downLoadEntityPicture(item.award_id, item.img, WriteImgForLoacal));
					}
				}
				
			}
		}
		
		if(isSaveNow)
		{
			while(mEntityCount > 0)
			{
				yield return 0;
			}
			
			LotteryNet.Instance.LotteryVersion = info.version;
			PlayerPrefs.SetString(Lottery_Base_Data_key, info.json);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// type is the cost type as a digit string. Only for "2" is the stored first-open flag read;
	/// when set, the tutorial hand points at btn1 and the flag is cleared so the free draw is
	/// offered once. The button whose times is 1 goes on btn1 and is the only one given the free
	/// flag. For example, btns[0].times 12 puts btns[1] on btn1.
	/// </summary>
	private void showInfo(LotteryButton[] btns, LotteryItem[] items, string type)
	{
		
		//free logic
		if(type == "2")
		{
			LevelOpenActionData data = PELRIMEXLevelOpenActionDataMgr.Instance.GetOpenFuctionValue(eFuctionAction.eFuctionAction_Lottery);
			mIsFree = data.isFristOpen;
			if(mIsFree)
			{
				PELRIMEXTutorialHandClick.Instance.Open(btn1.gameObject, true, eFingerDirection.eFingerDirection_Up);
				PELRIMEXLevelOpenActionDataMgr.Instance.ChangeFristOpen(eFuctionAction.eFuctionAction_Lottery, false);
			}
		}
		
		if(btns != null && btns.Length == 2)
		{
			if(btns[0].times == 1)
			{
				btn1.SetValue(btns[0], mIsFree);
				btn2.SetValue(btns[1]);
			}
			else
			{
				btn1.SetValue(btns[1], mIsFree);
				btn2.SetValue(btns[0]);
			}
		}
		ClearItem();
		StartCoroutine(WaitToInitItems(items, type));
		// The digit string is parsed and cast to LotteryType; UpdateCircle subtracts 1, so "3"
		// selects mTableCicles[2].
		UpdateCircle((LotteryType)(int.Parse(type)), true);
	}
	
	/// <summary>
	/// Waiting for end of frame lets the Destroy calls from ClearItem take effect before
	/// grid.Reposition. An item shows when non-null, visible, and its cost_by text contains the
	/// type digit: type "2" matches cost_by "2" or "12".
	/// </summary>
	private IEnumerator WaitToInitItems(LotteryItem[] items, string type)
	{
		yield return new WaitForEndOfFrame();
		
		if(items != null)
		{
			foreach(LotteryItem item in items)
			{
				if(item == null)
				{
					continue;
				}
				if(item.cost_by.IndexOf(type) == -1)
				{
					continue;
				}
				
				if(item.visible == 0)
				{
					continue;
				}
				GameObject go = Instantiate(itemTemplate) as GameObject;
				go.transform.parent = grid.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.Euler(Vector3.zero);
				Vector3 pos = go.transform.localPosition;
				// z is zeroed so new items sit in the grid's plane whatever the template position.
				pos.z = 0;
				go.transform.localPosition = pos;
				Lottery lot = go.GetComponent<Lottery>();
				lot.SetValue(item);
			}
		}
		grid.Reposition();
		itemPanel.ResetPosition();
	}
	
	private void ClearItem()
	{
		List<Transform> list = grid.GetChildList();
		for(int i = 0; i < list.Count; i++)
		{
			Destroy(list[i].gameObject);
		}
	}
	
	/// <summary>
	/// A null or empty list starts no caption loop.
	/// </summary>
	private void OnMarqueeCallback(List<Marquee> infos)
	{
		if(infos == null || infos.Count == 0)
		{
			return;
		}
		StartCoroutine(nextCaption(0, infos));
	}
	
	/// <summary>
	/// The loop never ends by itself; it stops through StopAllCoroutines in Open or
	/// OpenEntityLottery, or when the object is deactivated. With three entries the index cycles 0,
	/// 1, 2, 0. Each award_id must exist in lotteryMap.
	/// </summary>
	private IEnumerator nextCaption(int cIndex, List<Marquee> infos){
		while(true){
			Marquee m = infos[cIndex];
			LotteryItem item = lotteryMap[m.award_id];
			int index = UnityEngine.Random.Range(0, captionTips.Length);
			OnMarquee(string.Format(captionTips[index], m.nickname, item.lotter_name));
			yield return new WaitForSeconds(4.5f);
			cIndex ++;
			cIndex %= infos.Count;
		}
	}
	
	/// <summary>
	/// Shows the unlock message when level 300005's bIsFirstPass flag is set; otherwise closes
	/// through Back and opens PkPage.
	/// </summary>
	public void OnClickIntegraBtn()
	{
		LevelStats stats = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300005);
		if(stats.bIsFirstPass)
		{
			CommonDialogMgr.Instance.OkUI("通关第5关后解锁！");
			return;
		}
		
		Back();
		PkPage.Instance.Open();
	}
	
	/// <summary>
	/// Unless the draw is free, cost_by picks the balance to check: 1 integral, 2 diamonds, 3
	/// coins, 4 award tickets. Other values skip the check. A shortfall returns without drawing;
	/// for diamonds and coins a purchase may start, and its success handler calls OnLottery again
	/// with curLotteryBtn.
	/// </summary>
	public void OnLottery(LotteryBtn btn)
	{
		curLotteryBtn = btn;
		PlayerStats data = GameProfile.SharedInstance.Player;
		
		if(mIsFree == false)
		{
			switch(btn.info.cost_by)
			{
				case 1:
					if(btn.info.cost_count > ISingleton<PVPLocalData>.Instance.AccountData.integral)
					{
						PELRIMEXGuideCommonDilalogMgr.Instance.OpenIDGotoPkUI();
						return;
					}
					break;
				case 2:
					if(btn.info.cost_count > data.specialCurrencyCount)
					{
						// Shortfall, e.g. cost 100 with 30 held gives 70, shown in the dialog and
						// used to pick the product.
						int differNum = btn.info.cost_count - data.specialCurrencyCount;
						if(ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Lottery, Accounting_Prop_Type.Diamond))
						{
							SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetLotteryDiamondSuccess;
							SkyNetSDKController.PurchaseFailedEvent += OnSkyNetLotteryDiamondFailed;
							differNum = -1;
							string productsID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond,differNum);
							SkyNet.PurchaseProduct(productsID);
						}
						else
						{
							// The handler nulls the dialog delegate on its first click, so it
							// fires once; purchase events are subscribed only on OK.
							CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate+=(isOk)=>{
								CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
								if(isOk){
									SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetLotteryDiamondSuccess;
									SkyNetSDKController.PurchaseFailedEvent += OnSkyNetLotteryDiamondFailed;
									string productsID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Diamond,differNum);
									SkyNet.PurchaseProduct(productsID);
								}
							};	
							CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum +"钻石才能进行抽奖,"+PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(eItemType.ItemType_Diamond,differNum) + "？");
						}
						return;
					}
					break;
				case 3:
					if(btn.info.cost_count > data.coinCount)
					{
						int differNum = btn.info.cost_count - data.coinCount;
						if(ISingleton<PushGiftManager>.Instance.showMaxAccountingByAction(Accounting_Prop_Action.Lottery, Accounting_Prop_Type.Gold))
						{
							SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetLotteryCoinSuccess;
							SkyNetSDKController.PurchaseFailedEvent += OnSkyNetLotteryCoinFailed;
							differNum = -1;
							string productsID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Coin,differNum);
							SkyNet.PurchaseProduct(productsID);
						}
						else
						{
							CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate+=(isOk)=>{
								CommonDialogMgr.Instance.mCommonDialogUI.mOnClickDelegate = null;
								if(isOk){
									SkyNetSDKController.PurchaseSuccessEvent += OnSkyNetLotteryCoinSuccess;
									SkyNetSDKController.PurchaseFailedEvent += OnSkyNetLotteryCoinFailed;
									string productsID = PELRIMEXShopDataMgr.Instance.GetShopItemIDByCount(eItemType.ItemType_Coin,differNum);
									SkyNet.PurchaseProduct(productsID);
								}
							};	
							CommonDialogMgr.Instance.OpenCommonDialogUI("还需" + differNum +"金币才能进行抽奖,"+PELRIMEXShopDataMgr.Instance.GetShopTipsByCount(eItemType.ItemType_Coin,differNum) + "？");
						}
						return;
					}
					break;
				case 4:
					if(btn.info.cost_count > data.awardCount)
					{
						CommonDialogMgr.Instance.OkUI("奖券不够！");
						return;
					}
					break;
			}
		}
		
		// Comma-separated ids of unlocked or limited characters, e.g. 1, 4 and 7 give "1,4,7"; the
		// trailing comma is trimmed, and the string is empty when none qualify.
		StringBuilder sb = new StringBuilder();
		foreach(CharacterStats stats in GameProfile.SharedInstance.Characters)
		{
			if(stats.unlocked || stats.limited)
			{
				int id = stats.characterId;
				sb.Append(id).Append(",");
			}
		}
		if(sb.Length > 0) {sb.Length = sb.Length - 1;}
		
		// The server reply, a list of lotteryMap ids, arrives in OnLotteryCallback.
		LotteryNet.Instance.Lottery(sb.ToString(), btn.info.times, btn.info.cost_by, OnLotteryCallback);
	}
	
	/// <summary>
	/// Both events are unsubscribed first so a later purchase does not fire this handler again;
	/// after crediting the product, OnLottery re-runs the balance check before drawing.
	/// </summary>
	private void OnSkyNetLotteryCoinSuccess(string productsId)
	{
		SkyNet.SkyNetDebugLog("OnSkyNetLotteryCoinSuccess() Called!");
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetLotteryCoinSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetLotteryCoinFailed;
		PlayerStats data = GameProfile.SharedInstance.Player;
		data.AddSDKSuccessItem(productsId);
		OnLottery(curLotteryBtn);
	}
	
	/// <summary>
	/// Only unsubscribes; the draw is abandoned.
	/// </summary>
	private void OnSkyNetLotteryCoinFailed(string productsId)
	{
		SkyNet.SkyNetDebugLog("OnSkyNetLotteryCoinFailed() Called!");
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetLotteryCoinSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetLotteryCoinFailed;
	}
	
	/// <summary>
	/// Diamond counterpart of OnSkyNetLotteryCoinSuccess: unsubscribe, credit the product, retry
	/// the draw.
	/// </summary>
	private void OnSkyNetLotteryDiamondSuccess(string productsId)
	{
		SkyNet.SkyNetDebugLog("OnSkyNetLotteryDiamondSuccess() Called!");
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetLotteryDiamondSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetLotteryDiamondFailed;
		PlayerStats data = GameProfile.SharedInstance.Player;
		data.AddSDKSuccessItem(productsId);
		OnLottery(curLotteryBtn);
	}
	
	/// <summary>
	/// Diamond counterpart of the coin failure handler.
	/// </summary>
	private void OnSkyNetLotteryDiamondFailed(string productsId)
	{
		SkyNet.SkyNetDebugLog("OnSkyNetLotteryDiamondFailed() Called!");
		SkyNetSDKController.PurchaseSuccessEvent -= OnSkyNetLotteryDiamondSuccess;
		SkyNetSDKController.PurchaseFailedEvent -= OnSkyNetLotteryDiamondFailed;
	}
	
	/// <summary>
	/// Does nothing when the last draw gave no rewards.
	/// </summary>
	public void OpenPrizeShow()
	{
		if (PrizeDatas.Count <= 0) {
			return;
		}
		
		PELRIMEXRewardDialogMgr.Instance.OpenRewardDialogUI(PrizeDatas,string.Empty);
	}
	
	/// <summary>
	/// Cost is deducted here only on the common panel and only for a paid draw, with the same
	/// cost_by mapping as OnLottery. A free draw then clears mIsFree and redraws btn1 as paid.
	/// </summary>
	public void OnLotteryCallback(List<int> infos)
	{	
		PrizeDatas.Clear();
		if(mComonObj.activeSelf && !mIsFree)
		{
			switch(curLotteryBtn.info.cost_by)
			{
				case 1:
					ISingleton<PVPLocalData>.Instance.addIntegral(- curLotteryBtn.info.cost_count);
					integraLabel.text = ISingleton<PVPLocalData>.Instance.AccountData.integral.ToString();
					break;
				case 2:
					GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Diamond, -curLotteryBtn.info.cost_count, "28", string.Empty);
					WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
					break;
				case 3:
					GameProfile.SharedInstance.Player.AddGameMoney(eItemType.ItemType_Coin, -curLotteryBtn.info.cost_count, "16", string.Empty);
					WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
					break;
				case 4:
					PlayerStats data = GameProfile.SharedInstance.Player;
					data.AddGameMoney(eItemType.ItemType_Award, -curLotteryBtn.info.cost_count, string.Empty, string.Empty);
					mAwardNumLabel.text = "" + data.awardCount;
					break;
			}
		}
		if(SelectRoomPageCS.isForce || mIsFree)
		{
			if(mIsFree)
			{
				mIsFree = false;
				btn1.SetValue(curLotteryBtn.info, mIsFree);
			}
			PELRIMEXTutorialHandClick.Instance.Close();
		}
		
		bool isEntity = false;
		string name = "";
		// Award-type items only set a display name. Other types are granted, with "10" passed for
		// coin items. Those whose cost_by is exactly "4" are also recorded as entity awards, which
		// triggers entity-award serialization after the loop.
		foreach(int award_id in infos)
		{
			LotteryItem item = LotteryMgr.Instance.lotteryMap[award_id];
			if(item == null)
			{
				continue;
			}
			
			name = "";
			string tmp="";
			switch((PrizeGoodsType)item.type)
			{
				case PrizeGoodsType.PrizeGoods_Item:
					ItemData itemData = null;
					if(LoadConfigMgr.Instance.mDicItemData.TryGetValue(item.award_id,out itemData))
					{					
						if((eItemType)itemData.nItemType == eItemType.ItemType_Coin)
						{tmp = "10";}					
					}
					break;
				case PrizeGoodsType.PrizeGoods_Card:
					break;
				case PrizeGoodsType.PrizeGoods_Award:
					name = item.lotter_name;
					break;
				case PrizeGoodsType.PrizeGoods_Character:
					break;
				case PrizeGoodsType.PrizeGoods_Level:
					break;
				case PrizeGoodsType.PrizeGoods_Weapon:
					break;
			}
			
			if((PrizeGoodsType)item.type != PrizeGoodsType.PrizeGoods_Award)
			{
				if(item.cost_by == "4")
				{
					GameProfile.SharedInstance.Player.AddCommonEntityAward(item.award_id, (PrizeGoodsType)item.type, item.lotter_name, item.item_count);
					isEntity = true;
				}
				GameProfile.SharedInstance.Player.CommonAddAwardItem((PrizeGoodsType)item.type, item.award_id, item.item_count,tmp);
			}
			
			PrizeShowData prizeData = new PrizeShowData();
			prizeData.eGoodsType = (PrizeGoodsType)item.type;
			prizeData.nGoodsId = item.award_id;
			prizeData.nGoodsNum = item.item_count;
			prizeData.strItemName = name;
			PrizeDatas.Add(prizeData);
		}
		if(isEntity)
		{
			GameProfile.SharedInstance.SerializeCommonEntityAward();
		}
		GameProfile.SharedInstance.Serialize();
		WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
		// Reward animation plays only on the common panel: one id uses OpenOne, several use
		// OpenAll.
		if(mComonObj.activeSelf)
		{
			if (infos == null) {
				return;
			}
			if(infos.Count == 1)
			{
				LotRewardAnimMgr.Instance.OpenOne(infos[0]);
			}
			else
			{
				LotRewardAnimMgr.Instance.OpenAll(infos);
			}
		}
		
		// On the entity panel the prize dialog is shown, and curLotteryBtn switches to the entity
		// UI's button so the circle and tracking code below read its info.
		if(!mComonObj.activeSelf)
		{
			OpenPrizeShow();
			curLotteryBtn = mEntityLotteryMainUI.mCurrentLotteryBtn;
		}
		UpdateCircle((LotteryType)curLotteryBtn.info.cost_by, true);
		// One tracking event per award id, keyed "item" plus the id (e.g. 15 gives "item15") with
		// the item's award_level.
		foreach(int award_id in infos)
		{
			HashtableHelp hh = new HashtableHelp();
			hh.Add("method", "LotteryRecord");
			hh.Add("appkey", GameProfile.appkey);
			LotteryType lottery_Type;
			lottery_Type = (LotteryType)curLotteryBtn.info.cost_by;
			hh.Add("LotteryType",(int)lottery_Type);
			string str = "item" + award_id.ToString();
			LotteryItem item = LotteryMgr.Instance.lotteryMap[award_id];
			hh.Add(str,item.award_level);
			DsTrack.mutableFlowNew(hh);
		}
		
		HashtableHelp hh_Type = new HashtableHelp();
		LotteryPayType payType = LotteryPayType.LotteryPayType_None;
		// btn1 counts as a single draw and any other button as twelve; cost types outside coin,
		// diamond and integral keep LotteryPayType_None.
		if(curLotteryBtn == btn1)
		{
			switch((LotteryType)curLotteryBtn.info.cost_by)
			{
				case LotteryType.LotteryType_Coin:
					payType = LotteryPayType.LotteryPayType_Coin_Once;
					break;
				case LotteryType.LotteryType_Diamond:
					payType = LotteryPayType.LotteryPayType_Diamond_Once;
					break;
				case LotteryType.LotteryType_Integral:
					payType = LotteryPayType.LotteryPayType_Integral_Once;
					break;
			}
		}
		else
		{
			switch((LotteryType)curLotteryBtn.info.cost_by)
			{
				case LotteryType.LotteryType_Coin:
					payType = LotteryPayType.LotteryPayType_Coin_Twelve;
					break;
				case LotteryType.LotteryType_Diamond:
					payType = LotteryPayType.LotteryPayType_Diamond_Twelve;
					break;
				case LotteryType.LotteryType_Integral:
					payType = LotteryPayType.LotteryPayType_Integral_Twelve;
					break;
			}
		}
		hh_Type.Add("method", "LotteryPay");
		hh_Type.Add("appkey", GameProfile.appkey);
		hh_Type.Add("LotteryPayType",(int)payType);
		DsTrack.mutableFlowNew(hh_Type);
	}
	
	/// <summary>
	/// The tab button's GameObject name selects the panel; a name doChangeLotteryPanel doesn't
	/// match only clears the grid.
	/// </summary>
	public void OnChangeLottery(GameObject btn)
	{
		ClearItem();
		StartCoroutine(doChangeLotteryPanel(btn.name));
	}
	
	/// <summary>
	/// The callback is stored after Open has already issued the data request.
	/// </summary>
	public void OpenChangeLottery(System.Action<bool> callBack)
	{
		Open();
		OnChangeToLotteryCallBack = callBack;
	}
	
	/// <summary>
	/// A pending free draw is cancelled and the first-open flag restored, so it is offered again on
	/// the next diamond tab visit.
	/// </summary>
	public void doChangeToIntegral(System.Action callBack)
	{
		if(mIsFree)
		{
			PELRIMEXTutorialHandClick.Instance.Close();
			PELRIMEXLevelOpenActionDataMgr.Instance.ChangeFristOpen(eFuctionAction.eFuctionAction_Lottery, true);
			mIsFree = false;
		}
		
		mCloseToBackCallBack = callBack;
		mIntegralToggle.value = true;
		StartCoroutine(doChangeLotteryPanel("IntegralButton"));
		if(SelectRoomPageCS.isForce)
		{
			PELRIMEXTutorialHandClick.Instance.Open(btn1.gameObject, true, eFingerDirection.eFingerDirection_Up);
		}
	}
	
	/// <summary>
	/// Waits a frame after hiding the reward animation, then maps each tab name to its button set
	/// and type digit: IntegralButton to button1 and "1", DiamondsButton to button2 and "2",
	/// GoldButton to button3 and "3", AwardButton to button4 and "4".
	/// </summary>
	private IEnumerator doChangeLotteryPanel(string btnName)
	{
		LotRewardAnimMgr.Instance.Hide();
		yield return new WaitForEndOfFrame();
		switch(btnName)
		{
			case "IntegralButton":
				integraGroup.SetActive(true);
				mAwardPanel.SetActive(false);
				integraLabel.text = ISingleton<PVPLocalData>.Instance.AccountData.integral.ToString();
				showInfo(lotteryVo.button1, lotteryVo.lottery, "1");
				break;
			case "DiamondsButton":
				integraGroup.SetActive(false);
				mAwardPanel.SetActive(false);
				showInfo(lotteryVo.button2, lotteryVo.lottery, "2");
				break;
			case "GoldButton":
				integraGroup.SetActive(false);
				mAwardPanel.SetActive(false);
				showInfo(lotteryVo.button3, lotteryVo.lottery, "3");
				break;
			case "AwardButton":
				integraGroup.SetActive(false);
				mAwardPanel.SetActive(true);
				mAwardNumLabel.text = "" + GameProfile.SharedInstance.Player.awardCount;
				showInfo(lotteryVo.button4, lotteryVo.lottery, "4");
				break;
		}
	}
	
	/// <summary>
	/// Spawns a copy of rollLeft under parent and places its centre half a view width plus half a
	/// label width to the right, e.g. an 800-wide view and 200-wide label give x = 500.
	/// </summary>
	public void OnMarquee(string info){
		UIPanel panel = parent.GetComponent<UIPanel>();
		GameObject go = Instantiate(rollLeft) as GameObject;
		go.transform.parent = parent.transform;
		go.transform.localScale = rollLeft.transform.localScale;
		go.transform.localRotation = Quaternion.Euler(Vector3.zero);
		UILabel label = go.GetComponent<UILabel>();
		label.text = info;
		go.transform.localPosition = new Vector3(panel.GetViewSize().x * 0.5f + label.width * 0.5f, 0, 0);
		
	}
	
	/// <summary>
	/// After the frame ends, stores the given object's MoveUtil in lastOne.
	/// </summary>
	private IEnumerator initCaptionPos(GameObject go, UIPanel panel, UILabel label)
	{
		yield return new WaitForEndOfFrame();
		lastOne = go.GetComponent<MoveUtil>();
	}
	/// <summary>
	/// The clicked object is ignored; the player's entity awards are fetched and passed to the
	/// check panel.
	/// </summary>
	public void CheckAwardItem(GameObject go)
	{
		LotteryNet.Instance.GetEntityAwardByPlayerID(OnCheckHaveEntityAward);
	}
	
	private void OnCheckHaveEntityAward(ArrayList list)
	{
		mEntityAwardCheckPanel.OpenEntityAwardCheckPanel(list);
	}
	
	/// <summary>
	/// Unlike the direct indexer used elsewhere, an unknown id is logged and yields 0.
	/// </summary>
	public int GetAwardID(int id)
	{
		LotteryItem item = null;
		if(!lotteryMap.TryGetValue (id, out item))
		{
			Debug.LogError("not find id = " + id);
			return 0;
		}
		
		return item.award_id;
	}
	
	/// <summary>
	/// Entity type is ignored. For coin, diamond and integral, three guide flags are read; any
	/// other type leaves all three false. The tab circle index is the type value minus 1. When
	/// isUpdateButton is true, button circle 0 gets the one-draw flag and 1 the more-draw flag.
	/// </summary>
	private void UpdateCircle(LotteryType type, bool isUpdateButton = true)
	{
		if(type == LotteryType.LotteryType_Entity)
		{
			return;
		}
		
		int typeID = (int)type -1;
		bool bOneCircle = false;
		bool bMoreCircle = false;
		bool bTableCircle = false;
		if(type == LotteryType.LotteryType_Coin)
		{
			bOneCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_OneCoinLottery);
			bMoreCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_MoreCoinLottery);
			bTableCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_CoinLottery);
		}
		else if(type == LotteryType.LotteryType_Diamond)
		{
			bOneCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_OneDiamondLottery);
			bMoreCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_MoreDiamondLottery);
			bTableCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_DiamondLottery);
		}
		else if(type == LotteryType.LotteryType_Integral)
		{
			bOneCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_OneIntegralLottery);
			bMoreCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_MoreIntegralLottery);
			bTableCircle = PELRIMEXLevelOpenActionDataMgr.Instance.IsAppearCricle(eGuideCircleState.eGuideCircleState_IntegralLottery);
		}
		
		mTableCicles[typeID].SetActive(bTableCircle);
		if(isUpdateButton)
		{
			mButtonCicles[0].SetActive(bOneCircle);
			mButtonCicles[1].SetActive(bMoreCircle);
		}
	}
}
