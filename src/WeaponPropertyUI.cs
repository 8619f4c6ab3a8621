/*
 * Drives a paged weapon panel for one character: each page is a checkbox bound to one weapon id
 * from the weapon config table, and the selected page shows that weapon's sprite, level, current
 * stats, next-level gains and upgrade cost. OpenWeaponPropertyUI must run first, because it stores
 * the character id, builds the page checkboxes through InitPage and InstanceChk, and selects the
 * page of the equipped weapon. Prev and Next go through UpdataWeaponPropertyUI, which refreshes
 * the model, then the properties, then the buttons. The upgrade, equip and buy handlers change the
 * shared GameProfile data, redraw through UpdataBaseProperty or UpdataPageBtn, and then save the
 * profile with Serialize.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponPropertyUI : MonoBehaviour 
{
    /// <summary>
    /// Resources path of the page checkbox prefab that InstanceChk loads and clones once per page.
    /// </summary>
    private const string g_CheckPath = "UI/WeaponPageCkb";
    /// <summary>
    /// Horizontal spacing, in mPageRoot local units, between neighbouring page checkboxes;
    /// InstanceChk multiplies it by a checkbox's slot distance from the centre.
    /// </summary>
    private const int g_OffsetX = 30;

    public GameObject mUpLeveBtn = null;
    public GameObject mPreBtn = null;
    public GameObject mNextBtn = null;
    public GameObject mEquipBtn = null;
    public UILabel mCostMoneyNumLabel = null;
    public UILabel mWeaponNameLabel = null;
    public UILabel mWeaponMaxLeve = null;
    /// <summary>
    /// Slots for the current-level stats; UpLevePropertyUI requires the weapon's configured
    /// property count to equal this list's size, otherwise it logs and leaves the slots as they
    /// were.
    /// </summary>
    public List<UpPropertyItem> mUpPropertyItems = null;
    /// <summary>
    /// Slots for the next-level gains; slots past the level's promote count are hidden, and all of
    /// them are hidden at max level.
    /// </summary>
    public List<UpPropertyItem> mNextUpPropertyItems = null;
    public UISprite mUpLeveSprite = null;
    public GameObject mBuyBtn = null;
    public UISprite mMoneySprite = null;
    public UILabel mCostLabel = null;
    public Transform mPageRoot = null;
    /// <summary>
    /// Page checkboxes ordered left to right; page n (1-based) is element n - 1, and each element
    /// carries the weapon id of its page.
    /// </summary>
    public List<WeaponPageChkUI> mPageCheckList = new List<WeaponPageChkUI>();
    /// <summary>
    /// 1-based selected page, 0 until OpenWeaponPropertyUI sets it; every handler indexes
    /// mPageCheckList with mCurrentPage - 1.
    /// </summary>
    private int mCurrentPage = 0;
    /// <summary>
    /// Number of weapon entries in the config table, set by InitPage; valid pages run from 1 to
    /// this value.
    /// </summary>
    private int mMaxPage = 0;
    public Transform mWeapTransRoot = null;
    public UISprite mWeaponSprite = null;
    public GameObject mLockObj = null;
    public GameObject mEffectBg = null;
    /// <summary>
    /// Character whose weapons are shown; each handler looks its CharacterStats up again by this id
    /// instead of keeping a reference.
    /// </summary>
    private int mCharID = 0;
    void Start()
    {
        // Click handlers are attached once here, so the five button fields must be assigned before
        // Start runs.
        UIEventListener.Get(mUpLeveBtn).onClick += OnClickUpLeveBtn;
        UIEventListener.Get(mPreBtn).onClick += OnClickPreBtn;
        UIEventListener.Get(mNextBtn).onClick += OnClickNextBtn;
        UIEventListener.Get(mEquipBtn).onClick += OnClickEquipBtn;
        UIEventListener.Get(mBuyBtn).onClick += OnClickBuyBtn;
    }

    /// <summary>
    /// Raises the selected page's weapon by one level when the player owns it and it is below max,
    /// redraws its stats and saves the profile.
    /// </summary>
    private void OnClickUpLeveBtn(GameObject go)
    {
        // Without a matching character the click changes nothing and nothing is saved.
        CharacterStats charStats = GameProfile.SharedInstance.Characters.Find(data=>
            {
	            if (data.characterId == mCharID)
		        {
		            return true;
		        }

		        return false;
            }
        );
        
        if (charStats == null)
        {
            return;
        }

        // Weapon bound to the selected page.
        int weaponID = mPageCheckList[mCurrentPage - 1].WeaponID;

        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        CharacterOwnWeapData weapData = null;
        // A weapon the player does not own gives null here and only logs, so the level stays
        // untouched below, though the profile is still saved.
        if (!playerStats.dicOwnWeaponData.TryGetValue(weaponID, out weapData))
        {
            Debug.Log("player not have weaponID = " + weaponID);
        }

        WeaponInitData initWeaponData = null;
        if (!LoadConfigMgr.Instance.mDicWeaponInitData.TryGetValue(weaponID, out initWeaponData))
        {
            Debug.LogError("not find weaponID = " + weaponID);
            return;
        }

        if (weapData != null)
        {
            // The level rises by one only while below the configured max; with nMaxLeve 5, level 4
            // becomes 5 and later clicks change nothing. The stats are then redrawn for the new
            // level.
            if (weapData.weaponLeve < initWeaponData.nMaxLeve)
            {
                weapData.weaponLeve ++;
                UpdataBaseProperty(weaponID);
                if (weaponID == charStats.weaponId)
                {
                    CallBackUpdataUpProperty();
                }
            }
        }

        // Saves after every click that got this far, whether or not a level changed.
        GameProfile.SharedInstance.Serialize();
    }
    
    private void OnClickCloseBtn(GameObject go)
    {
        PELRIMEXCharacterInfoMgr.Instance.ClosePELRIMEXUpgradePanelMainUI();
    }

    /// <summary>
    /// Prev and Next only compute the neighbouring page; range checks happen in
    /// UpdataWeaponPropertyUI.
    /// </summary>
    private void OnClickPreBtn(GameObject go)
    {
        int page = mCurrentPage - 1;
        UpdataWeaponPropertyUI(page);
    }

    private void OnClickNextBtn(GameObject go)
    {
        int page = mCurrentPage + 1;
        UpdataWeaponPropertyUI(page);
    }

    /// <summary>
    /// Equips the selected page's weapon on the current character when the player owns it, then
    /// refreshes the buttons and saves.
    /// </summary>
    private void OnClickEquipBtn(GameObject go)
    {
        CharacterStats charStats = GameProfile.SharedInstance.Characters.Find(data=>
            {
	            if (data.characterId == mCharID)
		        {
		            return true;
		        }
		
		        return false;
            }
        );

        if (charStats == null)
        {
            return;
        }

        int weaponID = mPageCheckList[mCurrentPage - 1].WeaponID;

        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        CharacterOwnWeapData weapData = null;
        if (!playerStats.dicOwnWeaponData.TryGetValue(weaponID, out weapData))
        {
            Debug.Log("player not have weaponID = " + weaponID);
        }



        if (weapData != null)
        {
            // Only owned weapons pass the null check, so clicking equip on a locked page changes
            // nothing and saves nothing.
            charStats.weaponId = weapData.weaponId;
            // 更新页面按钮状态
            UpdataPageBtn();

            CallBackEquipWeapon();
            CallBackUpdataUpProperty();

            GameProfile.SharedInstance.Serialize();
        }
    }

    /// <summary>
    /// Unlocks the selected page's weapon: reads its first unlock cost entry, takes that from the
    /// matching balance, adds the weapon to the owned set, refreshes the buttons and saves.
    /// </summary>
    private void OnClickBuyBtn(GameObject go)
    {
        CharacterStats charStats = GameProfile.SharedInstance.Characters.Find(data=>
            {
	            if (data.characterId == mCharID)
		        {
		            return true;
		        }
		
		        return false;
            }
        );

        if (charStats == null)
        {
            return;
        }

        int weaponID = mPageCheckList[mCurrentPage - 1].WeaponID;

        WeaponInitData initWeaponData = null;
        if (!LoadConfigMgr.Instance.mDicWeaponInitData.TryGetValue(weaponID, out initWeaponData))
        {
            Debug.LogError("not find weaponid = " + weaponID);
            return;
        }

        // A weapon with no unlock cost entry cannot be bought here; below, only the first entry of
        // the cost and type arrays is read.
        if (initWeaponData.nUnLockCostTypeNum < 1)
        {
            return;
        }


        int nHaveNum = 0;
        int nCostNum = initWeaponData.nUnLockCost[0];
        // The first unlock type is cast straight to an item type; coin and diamond take from the
        // matching balance, and any other type takes nothing.
        eItemType itemType = (eItemType)initWeaponData.nUnLockType[0];
        PlayerStats player = GameProfile.SharedInstance.Player;
        if (itemType == eItemType.ItemType_Coin)
        {
            nHaveNum = GameProfile.SharedInstance.Player.coinCount;
            if (nHaveNum - nCostNum < 0)
            {
                player.coinCount = 0;
            }
            else
            {
                player.coinCount -= nCostNum;
            }
        }
        else if (itemType == eItemType.ItemType_Diamond)
        {
            nHaveNum = GameProfile.SharedInstance.Player.specialCurrencyCount;
            if (nHaveNum - nCostNum < 0)
            {
                player.specialCurrencyCount = 0;
            }
            else
            {
                player.specialCurrencyCount -= nCostNum;
            }
        }
        

        // Adds the weapon with a count of one; UpdataPageBtn then finds it owned and swaps the buy
        // button for the upgrade button.
        GameProfile.SharedInstance.Player.AddOwnWeapon(weaponID, 1);
        UpdataPageBtn();
        CallBackUpdataUpProperty();
        GameProfile.SharedInstance.Serialize();
    }

    /// <summary>
    /// Creates one page checkbox under mPageRoot, positions it and inserts it into mPageCheckList
    /// in left-to-right order; returns null when the prefab or its WeaponPageChkUI component is
    /// missing.
    /// </summary>
    private WeaponPageChkUI InstanceChk()
    {
        // Resources.Load gives null when no prefab exists at the path; the caller then gets null
        // and no checkbox is added.
        Object resObj = Resources.Load(g_CheckPath);
        if (resObj == null)
        {
            Debug.LogError("not find path = " + g_CheckPath);
            return null;
        }

        GameObject instanceChk = Instantiate(resObj) as GameObject;
        instanceChk.transform.parent = mPageRoot;
        int num = mPageCheckList.Count;
        // Places each new checkbox alternately left and right of the centre, using the list count
        // before insertion: count 0 gives x 0, 1 gives -30, 2 gives +30, 3 gives -60, 4 gives +60.
        int posNum = Mathf.CeilToInt(num / 2.0f);
        float posX = posNum * (num % 2 == 0 ? (g_OffsetX) : -g_OffsetX);
        instanceChk.transform.localPosition = new Vector3(posX, 0, 0);
        instanceChk.transform.localScale = Vector3.one;
        instanceChk.transform.localRotation = Quaternion.identity;
        WeaponPageChkUI weaponPageChkUI = instanceChk.GetComponent<WeaponPageChkUI>();
        if (weaponPageChkUI == null)
        {
            Debug.LogError("WeaponPageChkUI is null");
            return null;
        }

        // Right-hand checkboxes are appended, and centre or left-hand ones go to the front, so the
        // list stays sorted by x; with five pages it runs -60, -30, 0, 30, 60.
        if (posX > 0)
        {
            mPageCheckList.Insert(num, weaponPageChkUI);
        }
        else
        {
            mPageCheckList.Insert(0, weaponPageChkUI);
        }

        return weaponPageChkUI;
    }

    /// <summary>
    /// Sizes and fills the page row from the weapon config table.
    /// </summary>
    private void InitPage()
    {
        // 开始创建页面
        Dictionary<int, WeaponInitData> dicWeaponInitData = LoadConfigMgr.Instance.mDicWeaponInitData;

        // One page per configured weapon.
        mMaxPage = dicWeaponInitData.Count;


        Vector3 pageRootPos = mPageRoot.localPosition;
        // 控制pageroot工作范围在9 ——24
        pageRootPos.x = (mMaxPage % 2 == 0) ? (-9.0f) : (-24.0f);


        // The x offset set just above depends only on whether the page count is even or odd.
        mPageRoot.localPosition = pageRootPos;
        // Checkboxes are created only on the first open; later opens reuse the existing list and
        // only rebind weapon ids.
        if (mPageCheckList.Count <= 0)
        {
            for (int i = 0; i < mMaxPage; ++i)
            {
                InstanceChk();
            }
        }


        int index = 0;
        // Binds weapon ids to pages in the dictionary's enumeration order, opening and unchecking
        // each bound checkbox; checkboxes past the key count are closed by the next loop.
        foreach (int key in dicWeaponInitData.Keys)
        {
            mPageCheckList[index].OpenWeaponPageChkUI();
            mPageCheckList[index].SetChkValue(false);
            mPageCheckList[index].WeaponID = key;
            ++index;
        }

        for (; index < mPageCheckList.Count; ++index)
        {
            mPageCheckList[index].CloseWeaponPageChkUI();
        }
    }

    // 武器星级属性界面打开
    public void OpenWeaponPropertyUI(CharacterStats charStats)
    {
        NGUITools.SetActive(this.gameObject, true);

        mCharID = charStats.characterId;
        
        InitPage();

        // GetWeaponPage returns 0 when the equipped weapon has no page, so Max falls back to page
        // 1. mCurrentPage is set before the update because UpdataWeaponPropertyUI first unchecks
        // the page at mCurrentPage - 1.
        mCurrentPage = Mathf.Max(1, GetWeaponPage(charStats.weaponId));

        UpdataWeaponPropertyUI(mCurrentPage);
    }


    // 武器星级属性界面关闭
    public void CloseWeaponPropertyUI()
    {
        // Returns early when the panel object is already inactive.
        if (!this.gameObject.active)
        {
            return;
        }
        NGUITools.SetActive(this.gameObject, false);
    }

    private void CallBackUpdataUpProperty()
    {
    }

    private void CallBackEquipWeapon()
    {
    }

    // 获取武器页面
    private int GetWeaponPage(int weaponID)
    {
        // Linear search over the page checkboxes by weapon id.
        int chkIndex = mPageCheckList.FindIndex(data=>
            {
	            if (data.WeaponID == weaponID)
		        {
		            return true;
		        }
		
		        return false;
            }
        );

        if (chkIndex == -1)
        {
            Debug.LogError("not find weaponid = " + weaponID);
        }

        // Turns the 0-based index into a 1-based page; an id not found gives -1 + 1 = 0, which
        // callers must treat as no page.
        return (chkIndex + 1);
    }

    // 更新页面
    private void UpdataWeaponPropertyUI(int page)
    {
        // Out-of-range pages are rejected before anything changes, so Prev on page 1 or Next on
        // the last page only logs.
        if (page < 1 || page > mMaxPage)
        {
            Debug.LogError("page is error = " + page);
            return;
        }
        // 上页面按钮状态
        mPageCheckList[mCurrentPage - 1].SetChkValue(false);

        // The previous page is unchecked above using the old mCurrentPage, and only then is the
        // new page stored and checked.
        mCurrentPage = page;
        mPageCheckList[mCurrentPage - 1].SetChkValue(true);

        int weaponID = mPageCheckList[mCurrentPage - 1].WeaponID;

        // 更新武器模型
        UpdataWeaponModel(weaponID);

        // 更新属性
        UpdataBaseProperty(weaponID);

        //  更新页面按钮状态
        UpdataPageBtn();
    }

    /// <summary>
    /// Sets the weapon sprite name from the config's load path field, then MakePixelPerfect resizes
    /// the sprite to its source size.
    /// </summary>
    private void UpdataWeaponModel(int weaponID)
    {
        WeaponInitData initWeaponData = null;
        if (!LoadConfigMgr.Instance.mDicWeaponInitData.TryGetValue(weaponID, out initWeaponData))
        {
            Debug.LogError("not find weaponid = " + weaponID);
            return;
        }

        mWeaponSprite.spriteName = "" + initWeaponData.strLoadPath;
        mWeaponSprite.MakePixelPerfect();
    }


    // 更新基础属性 , 和 升级属性消耗
    private void UpdataBaseProperty(int weaponID)
    {

        CharacterStats charStats = GameProfile.SharedInstance.Characters.Find(data=>
            {
	            if (data.characterId == mCharID)
		        {
		            return true;
		        }
		
		        return false;
            }
        );

        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        CharacterOwnWeapData weapData = null;
        if (!playerStats.dicOwnWeaponData.TryGetValue(weaponID, out weapData))
        {
            Debug.Log("player not have weaponID = " + weaponID);
        }

        WeaponInitData initWeaponData = null;
        if (!LoadConfigMgr.Instance.mDicWeaponInitData.TryGetValue(weaponID, out initWeaponData))
        {
            Debug.LogError("not find weaponid = " + weaponID);
            return;
        }

        // An unowned weapon is shown at level 1, so locked pages still show base stats and the
        // first upgrade.
        int curLeve = (weapData != null) ? (weapData.weaponLeve) : 1;


        string weaponName = initWeaponData.strWeaponName;
        int maxLeve = initWeaponData.nMaxLeve;

        UpdataCharLeve(curLeve, weaponName, maxLeve);
        // UpdataCharLeve draws the name and max level; UpLevePropertyUI draws the level-based
        // stats and upgrade cost.
        UpLevePropertyUI(curLeve, initWeaponData);
    }

    private void UpLevePropertyUI(int leve, WeaponInitData initWeaponData)
    {
        UpLeveWeaponPropertyData upLeveWeaponPropertyData = null;
        // Per-level bonuses are keyed by level alone, so the same bonus row applies to every
        // weapon at that level.
        if (!LoadConfigMgr.Instance.mDicUpWeaponAddPropertyData.TryGetValue(leve, out upLeveWeaponPropertyData))
        {
            Debug.LogError("not find upleve weapon leve = " + leve);
            return;
        }


        int nInitProNum = initWeaponData.nPropertyNum;
        if (nInitProNum != mUpPropertyItems.Count)
        {
            Debug.LogError("now property num is error = " + nInitProNum);
            return;
        }

        int nInitAttkSpeed = initWeaponData.nInitAttkSpeed;
        int nInitAttkHurt = initWeaponData.nInitAttkHurt;
        int nInitScoreAdd = initWeaponData.nInitScoreAdd;

        ePropertyState proState = ePropertyState.ePropertyState_nor;
        string strValue = string.Empty;
        string strUpValue = string.Empty;


        int index = 0;
        for (; index < nInitProNum; ++index)
        {
            // Slot i shows the property whose enum value is attkSpeed + i, so the slots follow
            // enum order starting at attack speed.
            proState = (ePropertyState)(index + (int)ePropertyState.ePropertyState_attkSpeed);

            if (proState == ePropertyState.ePropertyState_attkSpeed)
            {
                // Attack speed is stored scaled by 10000 and shown with one decimal: base 12000
                // plus 3000 gives 1.5.
                float attkCount = (nInitAttkSpeed + upLeveWeaponPropertyData.nAttkSpeedAdd) / 10000.0f;
                strValue = "" + string.Format("{0:F1}", attkCount);
                strUpValue = "";
            }
            else if (proState == ePropertyState.ePropertyState_attk)
            {
                // Attack is shown as the plain sum of base and level bonus.
                int attkCount = (nInitAttkHurt + upLeveWeaponPropertyData.nAttkAdd);
                strValue = "" + attkCount;
                strUpValue = "";
            }
            else if (proState == ePropertyState.ePropertyState_scoreAdd)
            {
                // Score bonus is stored in hundredths and shown in G format with a percent sign:
                // 250 gives 2.5%.
                float attkCount = (nInitScoreAdd + upLeveWeaponPropertyData.nScoreAdd) / 100.0f;
                strValue = "" + string.Format("{0:G}", attkCount) + "%";
                strUpValue = "";
            }

            // Current stats pass an empty upgrade string and false, while the next-level slots
            // below pass true.
            mUpPropertyItems[index].openUpPropertyItem(proState, strValue, strUpValue, false);
        }

        for (; index < mUpPropertyItems.Count; ++index)
        {
            mUpPropertyItems[index].CloseUpPropertyItem();
        }

        strUpValue = string.Empty;

        int nUpLeveProNum = upLeveWeaponPropertyData.nPromoteNum;
        for (index = 0; index < mNextUpPropertyItems.Count; ++index)
        {
            // At or above max level there is no next level, so every next-level slot is hidden.
            if (leve >= initWeaponData.nMaxLeve)
            {
                mNextUpPropertyItems[index].CloseUpPropertyItem();
                continue;
            }

	        // Only the first nPromoteNum slots carry gains for this level; with 2 promotions and 3
	        // slots, the slot at index 2 is hidden.
	        if (index + 1 > nUpLeveProNum)
	        {
	            mNextUpPropertyItems[index].CloseUpPropertyItem();
	            continue;
	        }
	
	        // Here each slot's property comes from the level's own state list, not from the slot
	        // order, and only the increment is shown, scaled as above.
	        proState = (ePropertyState)(upLeveWeaponPropertyData.nUpPorpertyStates[index]);
	        if (proState == ePropertyState.ePropertyState_attkSpeed)
	        {
	            float attkCount = upLeveWeaponPropertyData.nUpPropertyValues[index] / 10000.0f;
	            strValue = "" + string.Format("{0:F1}", attkCount);
	        }
	        else if (proState == ePropertyState.ePropertyState_attk)
	        {
	            int attkCount = upLeveWeaponPropertyData.nUpPropertyValues[index];
	            strValue = "" + attkCount;
	        }
	        else if (proState == ePropertyState.ePropertyState_scoreAdd)
	        {
	            float attkCount = upLeveWeaponPropertyData.nUpPropertyValues[index] / 100.0f;
	            strValue = "" + string.Format("{0:G}", attkCount) + "%";
	        }
	
	        mNextUpPropertyItems[index].openUpPropertyItem(proState, strValue, string.Empty, true);
        }

        for (; index < mNextUpPropertyItems.Count; ++index)
        {
            mNextUpPropertyItems[index].CloseUpPropertyItem();
        }


        // The cost shown comes from the same per-level row as the gains above.
        UpdataUpLeveCost(upLeveWeaponPropertyData);
    }

    private void UpdataUpLeveCost(UpLeveWeaponPropertyData weaponPropertyData)
    {
        // Only a single cost item is shown: more than one logs an error, zero just returns, and in
        // both cases the cost label and sprite keep their previous values.
        if (weaponPropertyData.nCostTotleItemNum > 1)
        {
            Debug.LogError("cost money is error num = " + weaponPropertyData.nCostTotleItemNum);
            return;
        }

        if (weaponPropertyData.nCostTotleItemNum < 1)
        {
            return;
        }

        mCostMoneyNumLabel.text = "" + weaponPropertyData.nCostItemNums[0];

        int itemID = weaponPropertyData.nItems[0];
        
        ItemData itemData = null;
        // 获取道具数字图片索引
        if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(itemID, out itemData))
        {
            Debug.LogError(" not find item id = " + itemID);
        }

        

        // A missing item entry falls back to the coin type, so a currency sprite is still chosen.
        eItemType itemType = itemData == null ? eItemType.ItemType_Coin : (eItemType)(itemData.nItemType);
        mUpLeveSprite.spriteName = "" + TipContentMgr.GetStringMinMoneyItem(itemType);
        mUpLeveSprite.MakePixelPerfect();
    }

    // 更新编辑，买，升级按钮
    private void UpdataPageBtn()
    {
        CharacterStats charStats = GameProfile.SharedInstance.Characters.Find(data=>
            {
	            if (data.characterId == mCharID)
		        {
		            return true;
		        }
		
		        return false;
            }
        );

        if (charStats != null)
        {
            int weaponID = mPageCheckList[mCurrentPage - 1].WeaponID;
            // The equipped weapon counts as owned without a lookup in the owned-weapon table.
            bool bEqual = (charStats.weaponId == weaponID);

            if (bEqual)
            {
                NGUITools.SetActive(mEquipBtn, false);
                NGUITools.SetActive(mLockObj, false);
                NGUITools.SetActive(mEffectBg, true);
                UpdataBuyState(true, weaponID);
            }
            else
            {
                PlayerStats playerStats = GameProfile.SharedInstance.Player;
                CharacterOwnWeapData weapData = null;
                if (!playerStats.dicOwnWeaponData.TryGetValue(weaponID, out weapData))
                {
                    Debug.Log("player is not have weaponid = " + weaponID);
                }

                // bEqual is reused here to mean not owned: an unowned weapon shows the lock and
                // hides the equip button and the effect background.
                bEqual = (weapData == null);
                NGUITools.SetActive(mEquipBtn, !bEqual);
                NGUITools.SetActive(mLockObj, bEqual);
                NGUITools.SetActive(mEffectBg, !bEqual);
                UpdataBuyState(!bEqual, weaponID);
            }
        }
        else
        {
            NGUITools.SetActive(mEquipBtn, false);
        }
        

        // With one page both arrows are disabled; otherwise Prev is off on the first page and Next
        // is off on the last.
        if (mMaxPage == 1)
        {
            mPreBtn.GetComponent<UIImageButton>().isEnabled = false;
            mNextBtn.GetComponent<UIImageButton>().isEnabled = false;
            return;
        }

        if (mCurrentPage <= 1)
        {
            mPreBtn.GetComponent<UIImageButton>().isEnabled = false;
            mNextBtn.GetComponent<UIImageButton>().isEnabled = true;
        }
        else if (mCurrentPage >= mMaxPage)
        {
            mPreBtn.GetComponent<UIImageButton>().isEnabled = true;
            mNextBtn.GetComponent<UIImageButton>().isEnabled = false;
        }
        else
        {
            mPreBtn.GetComponent<UIImageButton>().isEnabled = true;
            mNextBtn.GetComponent<UIImageButton>().isEnabled = true;
        }
    }


    private void UpdataCharLeve(int leve, string name, int maxLeve)
    {
        // Builds text like "Lv.3     Name", with a fixed run of spaces between level and name.
        mWeaponNameLabel.text = "Lv." + leve + "     " + name;
        // The max level is shown as the number placed between two localized strings looked up by
        // key.
        mWeaponMaxLeve.text = ("" + StringZh.Txt("MySelectCharacterUI_7")) + maxLeve +  StringZh.Txt("MySelectCharacterUI_8");
    }

    /// <summary>
    /// isOwn chooses between the upgrade button and the buy button; only the unowned branch fills
    /// in the unlock price.
    /// </summary>
    private void UpdataBuyState(bool isOwn, int weaponId)
    {
        if (isOwn)
        {
            NGUITools.SetActive(mBuyBtn, false);
            NGUITools.SetActive(mUpLeveBtn, true);
        }
        else
        {
            NGUITools.SetActive(mBuyBtn, true);
            NGUITools.SetActive(mUpLeveBtn, false);

            WeaponInitData initWeaponData = null;
            if (!LoadConfigMgr.Instance.mDicWeaponInitData.TryGetValue(weaponId, out initWeaponData))
            {
                Debug.LogError("not find weaponid = " + weaponId);
                return;
            }

            if (initWeaponData.nUnLockCostTypeNum < 1)
            {
                return;
            }

            // Here the first unlock type is looked up as an item id to choose the currency sprite,
            // falling back to the coin sprite when the item is missing.
            int nUnLockID = initWeaponData.nUnLockType[0];

            ItemData itemData = null;
            // 获取道具数字图片索引
            if (!LoadConfigMgr.Instance.mDicItemData.TryGetValue(nUnLockID, out itemData))
            {
                Debug.LogError(" not find item id = " + nUnLockID);
            }

            int nCostNum = initWeaponData.nUnLockCost[0];


            eItemType itemType = itemData == null ? eItemType.ItemType_Coin : (eItemType)(itemData.nItemType);
            string unLockSprite = TipContentMgr.GetStringMinMoneyItem(itemType);
            mMoneySprite.spriteName = unLockSprite;
            // The price shown is the first unlock cost entry, the same amount that OnClickBuyBtn
            // reads.
            mCostLabel.text = "" + nCostNum;
        }
    }
}
