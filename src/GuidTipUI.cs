/*
 * Shows in-game item tips one at a time for 2 s each, plus special tip panels chosen by enum index
 * and a blood-run-out panel. OpenGuidTipUI appends a tip and calls UpdateUI. UpdateUI displays the
 * front entry, removes it, and reschedules CloseGuidTipUI for 2 s later. CloseGuidTipUI shows the
 * next pending tip if there is one and otherwise hides the UI. Because each open both adds and
 * removes an entry, a newly opened tip replaces the one on screen at once and restarts the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngameGuidTip{

    public int itemID;
    public string strName;
    public string strTip;

    public IngameGuidTip(int itemID,string strName,string strTip)
    {
        this.itemID = itemID;
        this.strName = strName;
        this.strTip = strTip;
    }
}

public class GuidTipUI : MonoBehaviour {

    /// <summary>
    /// Static, so the value outlives this component. It is set only when the combo special tip is
    /// opened.
    /// </summary>
    public static bool bHaveBeenTip =false;

    public UISprite mItemSprite;
    public UILabel mItemNameLabel;
    public UILabel mItemTip;

    public UIPanel mBlootOutTips;

    public GameObject GuidItemUI;
    public List<GameObject> SpecialTipPanels;

    public List<IngameGuidTip> mIngameGuidTipList = new List<IngameGuidTip>();
    
    public void OpenGuidTipUI(int itemID,string strName,string strTip)
    {
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (!GuidItemUI.activeSelf)
        {
            GuidItemUI.SetActive(true);
        }

        IngameGuidTip ingameGuidTip = new IngameGuidTip(itemID, strName, strTip);
        mIngameGuidTipList.Add(ingameGuidTip);
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (mIngameGuidTipList.Count > 0)
        {
            IngameGuidTip ingameGuidTip = mIngameGuidTipList[0];
			
			UIDialogMgr.Instance.SetItemSpriteAtlasForItemID(mItemSprite,ingameGuidTip.itemID ,true, false);

			mItemNameLabel.text = "" + ingameGuidTip.strName;
			mItemTip.text = "" + ingameGuidTip.strTip;

            // Cancelling first keeps only one pending close, so the new tip gets its full 2 s.
            if (IsInvoking("CloseGuidTipUI"))
            {
                CancelInvoke("CloseGuidTipUI");
            }
            Invoke("CloseGuidTipUI", 2.0f);

            mIngameGuidTipList.RemoveAt(0);
        }
    }

    public void ClearDate()
    {
        mIngameGuidTipList.Clear();
    }

    public void CloseGuidTipUI()
    {
        if (mIngameGuidTipList.Count > 0)
        {
            UpdateUI();
            return;
        }

        if (GuidItemUI.activeSelf)
        {
            GuidItemUI.SetActive(false);
        }
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void OpenSpecialTipUI(eSpecialTip state)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (state == eSpecialTip.eSpecialTip_Combo)
        {
            bHaveBeenTip = true;
        }

        // The enum value is used directly as a list index, so SpecialTipPanels must be ordered to
        // match eSpecialTip.
        SpecialTipPanels[(int)state].SetActive(true);
    }

    public void BloodRunOutTip()
    {
        mBlootOutTips.gameObject.SetActive(true);
    }

    public void CloseBloodRunOutTip()
    {
        mBlootOutTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the item tip, or shows the next one if any are still pending, and then hides every
    /// special panel.
    /// </summary>
    public void CloseTipUI()
    {
        CloseGuidTipUI();
        int count = SpecialTipPanels.Count;
        for (int i = 0; i < count; i++)
        {
            SpecialTipPanels[i].SetActive(false);
        }
    }
    
}
