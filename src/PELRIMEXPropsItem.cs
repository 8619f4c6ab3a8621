/*
 * Shows one selectable prop cell. OpenPropsItem activates it and stores its data and list index, a
 * click reports that index to the prewar-props manager singleton, and the two update methods
 * redraw the level label, icon and selection marker.
 */
using UnityEngine;


public class PELRIMEXPropsItem : MonoBehaviour 
{
    public UISprite mItemSprite = null;
    public UILabel mLevelLabel = null;
    public GameObject mItemSelectedIcon = null;

    private PropBaseData mPropBaseData = null;
    private int nItemIndex = 0; 

    void Start() 
    {
        UIEventListener.Get(gameObject).onClick += OnClickGameObject;
    }

    private void OnClickGameObject(GameObject go)
    {
        // Sends the index last given to OpenPropsItem, which is 0 before any open.
        PELRIMEXPrewarPropsMgr.Instance.UpdataAfterSelectItem(nItemIndex);
    }

    public void OpenPropsItem(PropBaseData data, int itemIndex, bool isSelected)
    {
        gameObject.SetActive(true);

        mPropBaseData = data;
        nItemIndex = itemIndex;

        UpdataPropUI();
        UpdataSelectUI(isSelected);
    }

    public void CloseItem()
    {
        gameObject.SetActive(false);
    }

    public void UpdataPropUI()
    {
        if (mPropBaseData == null)
        {
            return;
        }

        // A level above the maximum leaves the previous label and icon in place; level 3 of max 5
        // reads (Lv.3/5).
        if (mPropBaseData.nPropLeve > mPropBaseData.nPropMaxLeve)
        {
            return;
        }

        mLevelLabel.text = "(Lv." + mPropBaseData.nPropLeve + "/" + mPropBaseData.nPropMaxLeve + ")";

        UIDialogMgr.Instance.SetItemSpriteAtlasForItemIconID(mItemSprite, mPropBaseData.nItemIcon);
    }

    public void UpdataSelectUI(bool isSelected)
    {
        if (isSelected)
        {
            NGUITools.SetActive(mItemSelectedIcon, true);
        }
        else
        { 
            NGUITools.SetActive(mItemSelectedIcon, false);
        }
    }
}
