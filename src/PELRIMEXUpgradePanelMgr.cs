/*
 * Lazily loads one upgrade dialog and passes open, refresh and close requests on to its main UI
 * component. The first access to Instance loads the dialog through UIDialogMgr and caches its
 * component, and Awake hides the main UI until an open call. Opening picks a character, registers
 * the singleton as the dialog manager's current dialog, and shows that character's upgrade view.
 * Every forwarding method does nothing while mPELRIMEXUpgradePanelMainUI is null.
 */
using UnityEngine;

/// <summary>
/// 角色升级库管理类
/// </summary>
public class PELRIMEXUpgradePanelMgr : UIBaseDialog
{
	private static PELRIMEXUpgradePanelMgr instance;

	public static PELRIMEXUpgradePanelMgr Instance
	{
		get
		{
			// A destroyed Unity component compares equal to null, so in that case the dialog is
			// loaded again instead of returning a dead reference.
			if (instance == null)
			{
				GameObject PELRIMEXUpgradePanelObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXUpgradePanelMgr);
				instance = PELRIMEXUpgradePanelObject.GetComponent<PELRIMEXUpgradePanelMgr>();
			}

			return instance;
		}
	}

    public PELRIMEXUpgradePanelMainUI mPELRIMEXUpgradePanelMainUI;
	
    /// <summary>
    /// One-shot request: when set, the next parameterless open shows this character instead of the
    /// active one and then clears it.
    /// </summary>
    public CharacterStats CurrentCharacterStats { get; set; }

    private void Awake()
    {
        NGUITools.SetActive(mPELRIMEXUpgradePanelMainUI.gameObject, false);
    }

    /// <summary>
    /// 打开角色升级库UI界面
    /// </summary>
    public void OpenPELRIMEXUpgradePanelMainUI()
    {
        CharacterStats charState = null;

        if (CurrentCharacterStats == null)
        {
            charState = GameProfile.SharedInstance.GetActiveCharacter();
        }
        else
        {
            // Looks the character up again by id so the view uses the profile's own stats object.
            // Clearing the request afterwards makes later opens fall back to the active character.
            charState = GameProfile.SharedInstance.GetActiveCharacterForID(CurrentCharacterStats.characterId);
            CurrentCharacterStats = null;
        }
        if (mPELRIMEXUpgradePanelMainUI != null && charState != null)
        {
			UIDialogMgr.Instance.mCurrentDialog = PELRIMEXUpgradePanelMgr.instance;
            mPELRIMEXUpgradePanelMainUI.OpenUpgradeStateUI(charState, CharacterThemeData.Instance.currentThemeId);
        }
    }


    /// <summary>
    /// 打开角色升级库UI界面
    /// </summary>
    public void OpenPELRIMEXUpgradePanelMainUI(CharacterStats charState, int themeId = 0)
    {
        if (mPELRIMEXUpgradePanelMainUI != null && charState != null)
        {
			UIDialogMgr.Instance.mCurrentDialog = PELRIMEXUpgradePanelMgr.instance;
            mPELRIMEXUpgradePanelMainUI.OpenUpgradeStateUI(charState, themeId);
        }
    }

    /// <summary>
    /// 更新成当前人物
    /// </summary>
    public void UpdateToActiveCharacter()
    {
        if (mPELRIMEXUpgradePanelMainUI != null)
        {
            mPELRIMEXUpgradePanelMainUI.UpdateToActiveCharacter();
        }
    }

    /// <summary>
    /// 关闭角色升级库UI界面
    /// </summary>
    public void ClosePELRIMEXUpgradePanelMainUI()
    {
        if (mPELRIMEXUpgradePanelMainUI != null)
        {
            mPELRIMEXUpgradePanelMainUI.CloseUpgradeStateUI();
        }
    }

    /// <summary>
    /// 更新角色解锁状态UI
    /// </summary>
    public void UpdataCharLockStateUI(CharacterStats charState, int themeId)
    {
        if (mPELRIMEXUpgradePanelMainUI != null)
        {
            mPELRIMEXUpgradePanelMainUI.UpdataCharLockState(charState, themeId);
        }
    }

    public void UpdateCurrentPageData()
    {
        // Skipped while the main UI is not active in the hierarchy, so a closed panel is not
        // refreshed.
        if (mPELRIMEXUpgradePanelMainUI != null && mPELRIMEXUpgradePanelMainUI.gameObject.activeInHierarchy)
        {
            mPELRIMEXUpgradePanelMainUI.UpdateCurrentPageData();
        }
    }

    public override void CloseDialog()
    {
        ClosePELRIMEXUpgradePanelMainUI();
    }
}
