/*
 * A single slot in a character's theme list. It shows either the character's default face or a
 * theme icon, marks the selected slot, and on click opens the upgrade panel for its stored
 * character and theme id. The default-face form stores theme id 0. A selected slot has its
 * collider off, so it cannot be clicked.
 */
using UnityEngine;
/**
 * 人物皮肤Item
 * */
[SerializeField]
public class CharacterThemeItem : MonoBehaviour 
{
    [SerializeField]
	private UISprite mIcon;
	
    [SerializeField]
	private UISprite mSelected;
	
    [SerializeField]
	private UISprite mTobeAdded;
	
	private BoxCollider mBoxCollider;

    private int currentThemePropId;

    private CharacterStats mCharStats;
	
	void Awake()
	{
		// The click handler and mBoxCollider are set up here, so both setData overloads depend on
		// Awake having already run.
		UIEventListener.Get(gameObject).onClick += OnClickThemeItem;
		
		mBoxCollider = GetComponent<BoxCollider>();
	}

    //开启人物默认装备
    public void setData(int CharacterId, bool bSelected, CharacterStats charStats)
    {
        CharacterInitData tCharInitData = null;
        LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(CharacterId, out tCharInitData);
        if (tCharInitData != null)
        {
            mIcon.spriteName = "Face" + tCharInitData.nRankingHeadID;
        }

        mSelected.enabled = bSelected;

        mTobeAdded.enabled = false;
        // Theme id 0 stands for the default appearance and is what a click on this slot passes on.
        currentThemePropId = 0;
        mBoxCollider.enabled = !bSelected;
        mCharStats = charStats;
    }

    /// <summary>
    /// 开启皮肤显示状态
    /// </summary>
    public void setData(int propId,bool bSelected,bool tobeAdded, CharacterStats charStats)
    {
        mTobeAdded.enabled = tobeAdded;

        mIcon.enabled = (!tobeAdded);

        mSelected.enabled = bSelected;

        // A to-be-added placeholder hides the icon and the selection and cannot be clicked; its
        // stored theme id and character are not updated.
        if (tobeAdded)
        {
            mSelected.enabled = false;
            mBoxCollider.enabled = false;
        }
        else
        {
            UIDialogMgr.Instance.SetGoodsItemSprite(PrizeGoodsType.PrizeGoods_Character_Theme, mIcon, propId);
            currentThemePropId = propId;
            mCharStats = charStats;
            // For a selected slot the collider is left in its previous state; only unselected
            // slots are switched on here.
            if (!bSelected)
            {
                mBoxCollider.enabled = true;
            }
        }
        
    }
	
	private void OnClickThemeItem(GameObject go)
	{
        PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI(mCharStats, currentThemePropId, true);
	}
}
