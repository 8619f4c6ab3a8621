/*
 * Lottery prize list with two tabs, one for each cost type. Awake builds one item for each visible
 * config entry, sorts each cost type's list by its configured order and selects the score tab.
 * Setting Cost_by_type updates the toggles, shows only that type's items and repositions the grid.
 * Instance loads the dialog on first access. Open hides the character select window, and Close
 * reopens it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryPanelUI : MonoBehaviour {
	static LotteryPanelUI instance;
    private int mRoleID;

    [SerializeField]
    UIToggle mCharChk;
    [SerializeField]
    UIToggle mWeaponChk;
    [SerializeField]
    GameObject mCloseBtn;
    [SerializeField]
    GameObject mRoleRoot;
    [SerializeField]
    UIGrid mGrid;
    private GameObject mBody;
    /// <summary>
    /// Backing field of the write-only Cost_by_type property.
    /// </summary>
    private COST_BY_TYPE _CostByType;
    private LotteryRewardPanelUI mRewardPanel;

    /// <summary>
    /// Each list holds items of one cost type, sorted by data.order.
    /// </summary>
    List<LotteryPrizeItemUI> arrScorePrizeItemList;
    List<LotteryPrizeItemUI> arrCoinPrizeItemList;

    public static LotteryPanelUI Instance
    {
        get 
        {
			if (instance == null) 
			{
					GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_LotteryPanelUI);
					instance = go.GetComponent<LotteryPanelUI>();
			}
			return instance;
        }
    }

    public int RoleID
    {
        get
        {
            return mRoleID;
        }
    }
    
    // Use this for initialization
    void Awake () {
        UIEventListener.Get(mCharChk.gameObject).onClick += OnClickCharChk;
        UIEventListener.Get(mWeaponChk.gameObject).onClick += OnClickWeaponChk;
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;
		initPrizeItemList();

        // The setter returns early when the value equals _CostByType, so no refresh runs here if
        // SCORE is already the stored value.
        Cost_by_type = COST_BY_TYPE.SCORE;
        List<CharacterStats> characters = GameProfile.SharedInstance.Characters;
        // Throws if the profile has no characters.
        mRoleID = characters[0].characterId;
	}

    void initPrizeItemList()
    {
        arrCoinPrizeItemList = new List<LotteryPrizeItemUI>();
        arrScorePrizeItemList = new List<LotteryPrizeItemUI>();

		foreach(KeyValuePair<int, LotteryConfigData> item in LoadConfigMgr.Instance.mDicLotteryConfigData)
		{
            // Hidden config entries get no item. Entries with any other cost type are created
            // under the grid and logged, but are added to neither list, so tab switches do not
            // toggle them.
            if (item.Value.visible)
            {
                GameObject go = NGUITools.AddChild(mGrid.gameObject, (GameObject)Resources.Load("UI/Lottery/LotteryPrizeItem", typeof(GameObject)));
                LotteryPrizeItemUI ui = go.GetComponent<LotteryPrizeItemUI>();
                ui.init(item.Value);

                switch (item.Value.cost_by)
                {
                    case COST_BY_TYPE.COIN:
                        arrCoinPrizeItemList.Add(ui);
                        break;
                    case COST_BY_TYPE.SCORE:
                        arrScorePrizeItemList.Add(ui);
                        break;
                    default:
                        Debug.LogError("Lottery cost_by_type is wrong.");
                        break;
                }
            }                       
		}
        sortLotteryPrizeItem(arrCoinPrizeItemList);
        sortLotteryPrizeItem(arrScorePrizeItemList);
    }

    void sortLotteryPrizeItem(List<LotteryPrizeItemUI> arr)
    {
        arr.Sort((LotteryPrizeItemUI x, LotteryPrizeItemUI y) =>
        {
            // Sorts ascending by order; List.Sort is not stable, so items with equal order may
            // swap.
            return x.data.order - y.data.order;
        });
        for (int i = 0; i < arr.Count; ++i)
        {
            // Renames items to zero-padded indices (000, 001, ...) so that a name-sorted grid
            // keeps this order; coin and score items share these names.
            arr[i].gameObject.name = string.Format("{0:D3}", i);
        }
    }

    void OnClickCharChk(GameObject go)
    {
        Cost_by_type = COST_BY_TYPE.SCORE;
    }
 
    void OnClickWeaponChk(GameObject go)
    {
        Cost_by_type = COST_BY_TYPE.COIN;
    }

    void OnClickCloseBtn(GameObject go)
    {
        Close();
    }

    void OnClickOneDraw(GameObject go)
    {
        if(mRewardPanel == null)
        {

        }
    }

    void OnClickFiveDraw(GameObject go)
    {

    }
	
    /// <summary>
    /// Write-only; changing the value is the only path to RefreshPanel.
    /// </summary>
    public COST_BY_TYPE Cost_by_type
    {
        set
        {
            if (value == _CostByType)
                return;
            _CostByType = value;
            RefreshPanel();
        }
    }


    void RefreshPanel()
    {
        // SCORE maps to the character toggle and COIN to the weapon toggle.
        bool runesType = _CostByType == COST_BY_TYPE.SCORE;
        bool weaponType = _CostByType == COST_BY_TYPE.COIN;
        mCharChk.isChecked = runesType;
        mWeaponChk.isChecked = weaponType;

        foreach (var item in arrCoinPrizeItemList)
        {
            NGUITools.SetActive(item.gameObject, weaponType);
        }

        foreach (var item in arrScorePrizeItemList)
        {
            NGUITools.SetActive(item.gameObject, runesType);
        }
        // Repositions after the visibility change so the grid lays its children out again.
        mGrid.Reposition();
    }

    public void Open()
    {
        NGUITools.SetActive( this.gameObject, true);
        WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);
    }

    public void Close()
    {
        NGUITools.SetActive( this.gameObject, false);
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
    }

	
}
