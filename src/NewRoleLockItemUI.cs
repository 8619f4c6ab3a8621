/*
 * Shows the unlock panel for a locked character: its max level, intro, spell list, unlock price
 * (the discounted price when the server config has an entry) and, for characters with a name-tag
 * requirement, the owned and required tag counts. OpenRoleLockItemUI must be called first, because
 * it stores the character that the refresh and every button handler read. Clicks on the unlock and
 * prize buttons go to RolePurchaseUtil. The exchange button either starts a purchase or the
 * lottery, or, once enough tags are owned, unlocks the character directly, saves the profile and
 * sends a statistics event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewRoleLockItemUI : MonoBehaviour
{
	public UILabel mCharMaxLeve;

	public UILabel mCostItemNum;

	public UISprite mCostItemIcon;

	public UILabel mCharDescribe;

	public List<SpellsDesItem> mSpellsDesItems;

	public GameObject mUnlockBtn;

	public GameObject mNameBrand;

	public GameObject mExchangeBtn;

	[SerializeField]
	private GameObject mDisableExchangeBtn;

	public UILabel mNamebrandNum;

	public UISprite mNamebrandIcon;

	public UISprite mDiscountIcon;

	public Transform mNormalTransform;

	private CharacterStats mCurrentCharacterStats;

	/// <summary>
	/// Server discount entry for the current character, or null when there is none; it is fetched
	/// again on every refresh and picks the price in DeductCostItem.
	/// </summary>
	private ServerCharacterData discountCharInfo;

	public GameObject mPrizeActiveBtn;

	public UILabel mPrizeActiveLabel;

	private void Awake()
	{
		// Delegate.Combine adds these handlers to any already registered; the unlock and prize
		// buttons share the same handler.
		UIEventListener uIEventListener = UIEventListener.Get(mUnlockBtn);
		uIEventListener.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(uIEventListener.onClick, new UIEventListener.VoidDelegate(OnClickUnlockBtn));
		UIEventListener uIEventListener2 = UIEventListener.Get(mExchangeBtn);
		uIEventListener2.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(uIEventListener2.onClick, new UIEventListener.VoidDelegate(OnExchangeBtn));
		UIEventListener uIEventListener3 = UIEventListener.Get(mPrizeActiveBtn);
		uIEventListener3.onClick = (UIEventListener.VoidDelegate)Delegate.Combine(uIEventListener3.onClick, new UIEventListener.VoidDelegate(OnClickUnlockBtn));
	}

	public void OpenRoleLockItemUI(CharacterStats characterState)
	{
		NGUITools.SetActive(base.gameObject, true);
		// The character must be stored before the refresh, because the refresh reads the cost item
		// and the undiscounted price from mCurrentCharacterStats, not from its argument.
		mCurrentCharacterStats = characterState;
		UpdataRoleLockItemUI(characterState);
		discountCharInfo = ISingleton<LoadServerConfig>.Instance.GetDiscountCharInfo(characterState.characterId);
	}

	public void UpdataRoleLockItemUI(CharacterStats charStats)
	{
		discountCharInfo = ISingleton<LoadServerConfig>.Instance.GetDiscountCharInfo(charStats.characterId);
		bool flag = false;
		bool flag2 = false;
		if (discountCharInfo != null)
		{
			// The discount icon shows only when state is nonzero, but the discount price is used
			// whenever an entry exists, even with state zero.
			flag = discountCharInfo.state != 0;
			flag2 = true;
		}
		int maxLeve = charStats.maxLeve;
		mCharMaxLeve.text = "最高Lv." + maxLeve;
		mCharDescribe.text = charStats.strCharactersIntro;
		string text = ((!flag2) ? string.Empty + mCurrentCharacterStats.unlockCost : (string.Empty + discountCharInfo.unlockcost));
		if (GlobalConfig.IsMM)
		{
			// The cost string is parsed back to an int; values up to 29 get ".00" appended, so a
			// cost of 6 shows "6.00" while 30 stays "30".
			int num = int.Parse(text);
			if (num <= 29)
			{
				text += ".00";
			}
		}
		mCostItemNum.text = text;
		mDiscountIcon.gameObject.SetActive(flag);
		UIDialogMgr.Instance.SetItemSpriteAtlasForItemID(mCostItemIcon, mCurrentCharacterStats.unLockCostItem, false, false);
		int num2 = 0;
		if (charStats.spellsData != null)
		{
			// Spell slots are filled in dictionary order, so the list needs at least as many slots
			// as entries; leftover slots are closed. When spellsData is null, the slots keep
			// whatever they showed before.
			foreach (KeyValuePair<CHARACTER_SPELLS_TYPE, int> spellsDatum in charStats.spellsData)
			{
				mSpellsDesItems[num2].UpdateSpellsDesItems(spellsDatum.Key, spellsDatum.Value);
				num2++;
			}
			for (; num2 < mSpellsDesItems.Count; num2++)
			{
				mSpellsDesItems[num2].CloseSpellsDesItems();
			}
		}
		GameObject gameObject = null;
		gameObject = mUnlockBtn;
		// Each refresh hides the prize button and shows the unlock button.
		mPrizeActiveBtn.SetActive(false);
		gameObject.SetActive(true);
		if (charStats.nameBrandNum > 0)
		{
			NGUITools.SetActive(mNameBrand, true);
			// A linear scan takes the first name-tag config for this character as the icon; with
			// no match the icon is left unchanged.
			foreach (KeyValuePair<int, CharacterNameTagConfigData> item in LoadConfigMgr.Instance.mCharacterNameTagConfigData)
			{
				if (item.Value.nCharacterId == charStats.characterId)
				{
					UIDialogMgr.Instance.SetGoodsItemSprite(PrizeGoodsType.PrizeGoods_NameTag, mNamebrandIcon, item.Key, false, false);
					break;
				}
			}
			// With 3 owned and 5 required this gives "3/[fff000]5[-]", an NGUI colour tag around
			// the required count.
			mNamebrandNum.text = string.Concat(string.Empty, charStats.ownNameBrandNum, "/[fff000]", charStats.nameBrandNum, "[-]");
			// The exchange button is active only when owned tags reach the required count;
			// otherwise its disabled twin is shown.
			bool flag3 = charStats.ownNameBrandNum >= charStats.nameBrandNum;
			NGUITools.SetActive(mExchangeBtn, flag3);
			NGUITools.SetActive(mDisableExchangeBtn, !flag3);
		}
		else
		{
			NGUITools.SetActive(mNameBrand, false);
			// Without a name-tag block, the unlock button is moved to the position of
			// mNormalTransform.
			gameObject.transform.position = mNormalTransform.position;
		}
	}

	public void CloseRoleLockItemUI()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	private bool DeductCostItem(bool isForceSuccess = false)
	{
		// The price is the discount price when an entry exists. isForceSuccess skips spending;
		// otherwise success depends on SubItem. On success the character is marked unlocked, the
		// UIs and money refresh, the achievement gets the total owned count, the profile is saved
		// and an event with CharacterUseProperties 1 is sent.
		bool flag = discountCharInfo != null;
		bool flag2 = isForceSuccess;
		int itemNum = ((!flag) ? mCurrentCharacterStats.unlockCost : discountCharInfo.unlockcost);
		int unLockCostItem = mCurrentCharacterStats.unLockCostItem;
		PlayerStats player = GameProfile.SharedInstance.Player;
		if (!flag2 && player != null)
		{
			string desFullName = DsTrack.GetMoneySDKText(eStatisticsSDK.eSSDK_SpendMoney_DSGoods);
			flag2 = player.SubItem(unLockCostItem, itemNum, desFullName, string.Empty);
		}
		if (flag2)
		{
			mCurrentCharacterStats.unlocked = true;
			PELRIMEXCharacterInfoMgr.Instance.UpdataCharLockStateUI(mCurrentCharacterStats, 0);
			WndCharacterSelectUIMgr.Instance.UpdataCharMoney();
			int ownCharacterNum = GameProfile.SharedInstance.GetOwnCharacterNum();
			player.AddAchieveCount(eAchievementType.eAchievementType_CharacterCount, ownCharacterNum, false);
			AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false, 1f, 1f, false);
			GameProfile.SharedInstance.Serialize();
			HashtableHelp hashtableHelp = new HashtableHelp();
			hashtableHelp.Add("method", "CharacterStatistics");
			hashtableHelp.Add("appkey", GameProfile.appkey);
			hashtableHelp.Add("CharacterUseProperties", 1);
			hashtableHelp.Add("CharacterID", mCurrentCharacterStats.characterId);
			hashtableHelp.Add("CharacterLevel", mCurrentCharacterStats.leve);
			DsTrack.mutableFlowNew(hashtableHelp);
		}
		return flag2;
	}

	private void OnClickUnlockBtn(GameObject go)
	{
		RolePurchaseUtil.Instance.unlockCharacter(mCurrentCharacterStats, delegate
		{
			PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
		}, null, null);
	}

	private void WaitChangeToLottery(bool isSuccess)
	{
		if (isSuccess)
		{
			// After a successful lottery change, closing the shop returns to character select and
			// closing the lottery reopens the upgrade panel, which is closed here once the
			// character is stored.
			PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
			LotteryMgr.Instance.mCloseToBackCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;
			PELRIMEXCharacterInfoMgr.Instance.CurrentCharacterStats = mCurrentCharacterStats;
			PELRIMEXCharacterInfoMgr.Instance.ClosePELRIMEXUpgradePanelMainUI();
		}
	}

	private void OnExchangeBtn(GameObject go)
	{
		// Too few tags: with a shop product id the purchase flow runs; otherwise the first-pass
		// flag of level 300004 decides between a message dialog and opening the lottery.
		if (mCurrentCharacterStats.ownNameBrandNum < mCurrentCharacterStats.nameBrandNum)
		{
			if (ShopConfig.GetProductIdByCharacterId(mCurrentCharacterStats.characterId) != string.Empty)
			{
				RolePurchaseUtil.Instance.unlockCharacter(mCurrentCharacterStats, delegate
				{
					PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
				}, null, null);
			}
			else
			{
				LevelStats levelStatsByLevelId = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300004);
				if (levelStatsByLevelId.bIsFirstPass)
				{
					CommonDialogMgr.Instance.OkUI("通关第4关后开启！", 0);
				}
				else
				{
					LotteryMgr.Instance.OpenChangeLottery(WaitChangeToLottery);
				}
			}
		}
		else
		{
			// Enough tags: the character is unlocked and made active, the theme resets to 0, the
			// tutorial hand closes, the name-tag panel depth is restored and the profile is saved.
			mCurrentCharacterStats.unlocked = true;
			GameProfile.SharedInstance.AddSuperGiftBoughtTimeByCharacterId(mCurrentCharacterStats.characterId);
			GameProfile.SharedInstance.Player.activePlayerCharacter = mCurrentCharacterStats.characterId;
			CharacterThemeData.Instance.currentThemeId = 0;
			PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
			int ownCharacterNum = GameProfile.SharedInstance.GetOwnCharacterNum();
			PlayerStats player = GameProfile.SharedInstance.Player;
			if (player != null)
			{
				player.AddAchieveCount(eAchievementType.eAchievementType_CharacterCount, ownCharacterNum, false);
			}
			AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.LevelUp_Get_Buy, false, 1f, 1f, false);
			PELRIMEXTutorialHandClick.Instance.Close();
			UpdateLevelModeGuideBtn(false);
			GameProfile.SharedInstance.Serialize();
			// The statistics event sends 1 for normal characters and 2 for limited ones.
			int num = 1;
			if (mCurrentCharacterStats.limited)
			{
				num = 2;
			}
			HashtableHelp hashtableHelp = new HashtableHelp();
			hashtableHelp.Add("method", "CharacterStatistics");
			hashtableHelp.Add("appkey", GameProfile.appkey);
			hashtableHelp.Add("CharacterUseProperties", num);
			hashtableHelp.Add("CharacterID", mCurrentCharacterStats.characterId);
			hashtableHelp.Add("CharacterLevel", mCurrentCharacterStats.leve);
			DsTrack.mutableFlowNew(hashtableHelp);
		}
	}

	/// <summary>
	/// Guide mode puts the name-tag panel at a fixed render queue starting at 6000 with depth 28;
	/// otherwise it goes back to the automatic queue at depth 5. Nothing happens when the object
	/// has no UIPanel.
	/// </summary>
	public void UpdateLevelModeGuideBtn(bool isGuide)
	{
		GameObject gameObject = mNameBrand;
		UIPanel component = gameObject.GetComponent<UIPanel>();
		if (component != null)
		{
			if (isGuide)
			{
				component.renderQueue = UIPanel.RenderQueue.StartAt;
				component.startingRenderQueue = 6000;
				component.depth = 28;
			}
			else
			{
				component.renderQueue = UIPanel.RenderQueue.Automatic;
				component.depth = 5;
			}
		}
	}
}
