using UnityEngine;

/// <summary>
/// 角色信息界面管理类: loads the character info window (UI/PELRIMEXCharacterInfoMgr) on first use.
/// The window is the character / outfit page (PELRIMEXUpgradePanelMainUI); its PreWindowCallBack is
/// where closing it goes back to.
/// </summary>
public class PELRIMEXCharacterInfoMgr : UIBaseDialog
{
    private static PELRIMEXCharacterInfoMgr instance;

    public static PELRIMEXCharacterInfoMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject characterInfoObject = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_CharacterInfo);
                instance = characterInfoObject.GetComponent<PELRIMEXCharacterInfoMgr>();
            }

            return instance;
        }
    }

    public PELRIMEXUpgradePanelMainUI mPELRIMEXCharacterInfoMainUI;

    /// <summary>
    /// The character the parameterless open shows next, once; null shows the active character.
    /// </summary>
    public CharacterStats CurrentCharacterStats { get; set; }

    private void Awake()
    {
        NGUITools.SetActive(mPELRIMEXCharacterInfoMainUI.gameObject, false);
    }

    /// <summary>
    /// 打开角色信息界面: the remembered character if one is set, else the active one, in the outfit
    /// in use. It is the form passed around as a "back" callback.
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
            charState = GameProfile.SharedInstance.GetActiveCharacterForID(CurrentCharacterStats.characterId);
            CurrentCharacterStats = null;
        }
        if (mPELRIMEXCharacterInfoMainUI != null && charState != null)
        {
            UIDialogMgr.Instance.mCurrentDialog = instance;
            mPELRIMEXCharacterInfoMainUI.OpenUpgradeStateUI(charState, CharacterThemeData.Instance.currentThemeId);
        }
    }

    /// <summary>
    /// 打开角色信息界面 on charState in outfit themeId. With bRemember the character is kept, so
    /// coming back through the parameterless open (from the shop, say) shows it again.
    /// </summary>
    public void OpenPELRIMEXUpgradePanelMainUI(CharacterStats charState, int themeId, bool bRemember)
    {
        if (mPELRIMEXCharacterInfoMainUI != null && charState != null)
        {
            if (bRemember)
            {
                CurrentCharacterStats = charState;
            }
            UIDialogMgr.Instance.mCurrentDialog = instance;
            mPELRIMEXCharacterInfoMainUI.OpenUpgradeStateUI(charState, themeId);
        }
    }

    /// <summary>
    /// 更新成当前人物
    /// </summary>
    public void UpdateToActiveCharacter()
    {
        if (mPELRIMEXCharacterInfoMainUI != null)
        {
            mPELRIMEXCharacterInfoMainUI.UpdateToActiveCharacter();
        }
    }

    public void ClosePELRIMEXUpgradePanelMainUI()
    {
        if (mPELRIMEXCharacterInfoMainUI != null)
        {
            mPELRIMEXCharacterInfoMainUI.CloseUpgradeStateUI();
        }
    }

    /// <summary>
    /// 更新角色解锁状态UI
    /// </summary>
    public void UpdataCharLockStateUI(CharacterStats charState, int themeId)
    {
        if (mPELRIMEXCharacterInfoMainUI != null)
        {
            mPELRIMEXCharacterInfoMainUI.UpdataCharLockState(charState, themeId);
        }
    }

    public void UpdateCurrentPageData()
    {
        if (mPELRIMEXCharacterInfoMainUI != null && mPELRIMEXCharacterInfoMainUI.gameObject.activeInHierarchy)
        {
            mPELRIMEXCharacterInfoMainUI.UpdateCurrentPageData();
        }
    }

    public override void CloseDialog()
    {
        ClosePELRIMEXUpgradePanelMainUI();
    }
}
