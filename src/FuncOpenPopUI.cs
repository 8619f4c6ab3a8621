/*
 * Popup announcing a newly unlocked mode or character. Open shows the popup, fills icon, texts and
 * buttons for the given mode, and remembers the mode for the play button. The play button and the
 * character button switch to other screens and then close the popup. Close hides it and clears two
 * of the static tip flags.
 */
using UnityEngine;

public class FuncOpenPopUI : MonoBehaviour {

   public enum GuideMode {
       Nor, eEndless, eDeblockingNv, eChallengeMode
   }

   public UISprite  ModeIcon;
   public UISprite  fanIcon;
   public UILabel   TitleLabel;
   public UILabel   ContentLabel;
   public UILabel   TopLeftTitle;
   public GameObject GoPlayBtn;
   public GameObject CloseBtn;
   public GameObject mToDeblockingNvBtn;

   /// <summary>
   /// eEndless is the default until Open sets a mode.
   /// </summary>
   private GuideMode guideMode = GuideMode.eEndless;

    /// <summary>
    /// Endless and Challenge show the play and close buttons and hide the fan icon and the unlock
    /// button. eDeblockingNv offers only the unlock button. Nor leaves the previous content as it
    /// was.
    /// </summary>
    void SetupContent(GuideMode mode) {
        
        switch (mode) {
            case GuideMode.eEndless:
                ModeIcon.gameObject.SetActive(true);
                ModeIcon.spriteName = "ModelLogo_Endless";
                // Resizes the sprite to the native size of the sprite just assigned.
                ModeIcon.MakePixelPerfect();
                TopLeftTitle.text = "新游戏解锁！";
                TitleLabel.text = "新！无尽模式";
                ContentLabel.text = "无尽模式解锁，快去试试吧";
                GoPlayBtn.SetActive(true);
                CloseBtn.SetActive(true);

                mToDeblockingNvBtn.SetActive(false);
                fanIcon.gameObject.SetActive(false);
                break;
            case GuideMode.eChallengeMode:
                ModeIcon.gameObject.SetActive(true);
                ModeIcon.spriteName = "ModelLogo_Boss";
                ModeIcon.MakePixelPerfect();
                TopLeftTitle.text = "新游戏解锁！";
                TitleLabel.text = "新！挑战模式";
                ContentLabel.text = "挑战模式解锁，快去试试吧";
                GoPlayBtn.SetActive(true);
                CloseBtn.SetActive(true);

                mToDeblockingNvBtn.SetActive(false);
                fanIcon.gameObject.SetActive(false);
                break;
            case GuideMode.eDeblockingNv:
                fanIcon.gameObject.SetActive(true);
                ModeIcon.gameObject.SetActive(false);
                TopLeftTitle.text = "新角色解锁！";
                TitleLabel.text = "新！解锁女粉丝";
                ContentLabel.text = "女粉丝解锁，快去试试吧";
                GoPlayBtn.SetActive(false);
                CloseBtn.SetActive(false);

                mToDeblockingNvBtn.SetActive(true);
                break;

            default:
                break;
        }
    }

    void Start() {
        // Handlers are added with +=, once per Start.
        UIEventListener.Get(GoPlayBtn).onClick += OnClickGoPlayBtn;
        UIEventListener.Get(CloseBtn).onClick += OnClickCloseBtn;
        UIEventListener.Get(mToDeblockingNvBtn).onClick += OnClickToDeblockingNvBtn;
    }

    public static bool bCanTipEndlessMode = false;

    public static bool bCanTipDeblockingNv;

    public static bool bCanTipPVPMode;

    /// <summary>
    /// 打开功能开放UI
    /// </summary>
    /// <param name="mode">模式</param>
    public void Open(GuideMode mode) { 
        if (gameObject.activeSelf == false) {
            gameObject.SetActive(true);
        }
        guideMode = mode;
        SetupContent(mode);
    }

    /// <summary>
    /// 进入当前开放的模式
    /// </summary>
    void OnClickGoPlayBtn(GameObject go) {
        // Only Endless and Challenge lead to another screen. Any other mode just closes the popup.
        switch (guideMode) {
            case GuideMode.eEndless:
                openEndLessMode();
                break;
            case GuideMode.eChallengeMode:
                openChallenge();
                break;
            default:
                break;
        }
        Close();
        // The world map dialog is closed too, since the player leaves the map.
        WorldMapUIMgr.Instance.CloseDialog();
    }

    /// <summary>
    /// 打开解锁女粉丝。
    /// </summary>
    void OnClickToDeblockingNvBtn(GameObject go) {

        LevelResultUIMgr.Instance.CloseLevelResultUI();
        LevelInfoMgr.ShareInstance.CloseLevelInfoMgr();

        // The play mode is set to endless before the upgrade panel opens for the character with ID
        // 1002.
        GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Endless;
        CharacterStats nvInstance = GameProfile.SharedInstance.GetActiveCharacterForID(1002);
        PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI(nvInstance, 0, true);
        // Sets the back targets: back from the upgrade panel reopens the level map, and back from
        // the shop returns to the upgrade panel.
        PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = PELRIMEXLevelMapMgr.Instance.OpenLevelMapUI;

        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;

        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        WorldMapUIMgr.Instance.backGroundUI.CloseUI();
        Close();
    }

    void OnClickCloseBtn(GameObject go) {
        Close();
    }

    public void Close() { 
        if (gameObject.activeSelf) {
            gameObject.SetActive(false);
        }

        bCanTipEndlessMode = false;
        bCanTipPVPMode = false;
    }

    void openEndLessMode() {
        LevelResultUIMgr.Instance.CloseLevelResultUI();
        PELRIMEXLevelMapMgr.Instance.CloseLevelMapUI();
        GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Endless;
        WndCharacterSelectUIMgr.Instance.OpenBg(true);

        PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI();
        // Sets the back chain: from the shop back to prewar props, and from prewar props back to
        // character select.
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXPrewarPropsMgr.Instance.OpenPELRIMEXPrewarPropsMainUI;
        PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
    }

    void openChallenge() {
        LevelResultUIMgr.Instance.CloseLevelResultUI();
        // The challenge path opens character select, closes the level info, then opens the
        // challenge chooser.
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        LevelInfoMgr.ShareInstance.CloseLevelInfoMgr();
        PELRIMEXChallengeChooseMgr.Instance.OpenPELRIMEXChallengeChooseUI();
    }
}
