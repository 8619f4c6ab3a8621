/*
 * Runs the settings screen. Opening hides the user-message panel, resets to the settings view,
 * hooks three switches to the audio and particle toggles, shows the account ID and version, and
 * closes character select; closing hides the screen and unhooks the switches. A flag flips between
 * the settings module and the about-us module, and the close button leaves about-us before it
 * really closes. The account ID comes from the saved profile or, when that is empty, from a
 * request whose reply fills the same label.
 */
using UnityEngine;


public class PELRIMEXSettingMainUI : MonoBehaviour
{
    public GameObject mCloseButton;
    public GameObject mAboutUsButton;
    public GameObject mSettingModule;
    public GameObject mDeveloperModule;
    public GameObject mNoticeButton;

    public SwitchControl mBGMControl = null;
    public SwitchControl mEffectsControl = null;
    public SwitchControl mSoundControl = null;
    public UILabel AccountIDInput;
    public UILabel GameVersionLab;
    public GameObject mCDkeyBtn;					//兑换码
    public GameObject mUserMessageUploadBtn;		//用户信息
    public UserMessageUI mUserMessageUI;
    public UILabel mTitlelable;

    private bool bAboutUsShow = false;

    void Start()
    {
        addUIEventListener();
    }

    void addUIEventListener()
    {
        UIEventListener.Get(mCloseButton).onClick += OnClickCloseButton;
        UIEventListener.Get(mAboutUsButton).onClick += OnClickAboutUsButton;
        UIEventListener.Get(mNoticeButton).onClick += OnClickNoticeButton;
        UIEventListener.Get(mCDkeyBtn).onClick += OnClickCDkeyButton;
        UIEventListener.Get(mUserMessageUploadBtn).onClick += OnClickUserMessageButton;
    }

    /// <summary>
    /// 打开 用户信息界面
    /// </summary>
    private void OnClickUserMessageButton(GameObject go)
    { 
        if (mUserMessageUI != null)
        {
            mUserMessageUI.OpenUserMessageUI();
        }
    }

    void OnClickCloseButton(GameObject go)
    {
        // Toggling about-us off also writes the about-us title, so the settings title has to be
        // written after it.
        if (bAboutUsShow)
        {
            OnClickAboutUsButton(null);
            mTitlelable.text = "游戏设置";
        }
        else
        {
            ClosePELRIMEXSettingMainUI();
            // Leaving settings returns to character select, which the open path had closed.
            WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        }
    }

    void OnClickAboutUsButton(GameObject go)
    {
        // Both flips write the about-us title; the close path overwrites it when leaving about-us.
        bAboutUsShow = !bAboutUsShow;
        mTitlelable.text = "关于我们";

        UpdateModulesState();
    }

    void OnClickNoticeButton(GameObject go)
    {
        // From about-us this only returns to the settings view; otherwise it closes settings and
        // reopens character select before the announcement window shows.
        OnClickCloseButton(null);
        AnnouncementManager.Instance.showAnnouncementWindow();
    }

    void OnClickCDkeyButton(GameObject go)
    {
        CDKeyRedeemMgr.Instance.Open();
    }

    public void OpenPELRIMEXSettingMainUI()
    {
        if (mUserMessageUI != null)
        {
            mUserMessageUI.gameObject.SetActive(false);
        }

        bAboutUsShow = false;

        NGUITools.SetActive(this.gameObject, true);

        // Each open adds these handlers and each close removes one copy, so opens and closes must
        // pair or a switch will fire its handler more than once.
        mBGMControl.mCallbackUpdateSettingData += UpdateBGMControl;
        mEffectsControl.mCallbackUpdateSettingData += UpdateEffectsControl;
        mSoundControl.mCallbackUpdateSettingData += UpdateSoundControl;

        if (!string.IsNullOrEmpty(GameProfile.SharedInstance.serverUID))
        {
            string serverUID = GameProfile.SharedInstance.serverUID;
            // Groups the ID with spaces after 6 and 12 characters, so ABCDEFGHIJKLMN becomes
            // ABCDEF GHIJKL MN. The second index counts the space already added, and string.Insert
            // throws if the ID is shorter than 12.
            serverUID = serverUID.Insert(6, " ");
            serverUID = serverUID.Insert(13, " ");
            AccountIDInput.text = serverUID;
        }
        else
        {
            MailMgr.Instance.ReqUID(PlayerInfoDataMgr.g_Udid, onRecvUID);
        }
        UpdateModulesState();

        // Sets each switch's look from the current audio and particle settings.
        UpdateAllState();

		WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);

        GameVersionLab.text = "版本号：" + GlobalConfig.GetVersion();
    }

    public void ClosePELRIMEXSettingMainUI()
    {
        NGUITools.SetActive(this.gameObject, false);

        mBGMControl.mCallbackUpdateSettingData -= UpdateBGMControl;
        mEffectsControl.mCallbackUpdateSettingData -= UpdateEffectsControl;
        mSoundControl.mCallbackUpdateSettingData -= UpdateSoundControl;

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }

    void UpdateAllState()
    {
        //背景音乐
        mBGMControl.UpdateButtonUI(AudioManager.SharedInstance.GetSoundBgState());
        //特效
        mEffectsControl.UpdateButtonUI(GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect);
        //音效
        mSoundControl.UpdateButtonUI(AudioManager.SharedInstance.GetSoundEffectState());
    }

    void UpdateModulesState()
    {
        if(bAboutUsShow)
        {
            NGUITools.SetActive(mSettingModule, false);
            NGUITools.SetActive(mDeveloperModule, true);
        }
        else
        {
            NGUITools.SetActive(mSettingModule, true);
            NGUITools.SetActive(mDeveloperModule, false);
        }
    }

    void UpdateBGMControl(bool isOpen)
    {
        if (isOpen)
        {
            AudioManager.SharedInstance.SoundBgOn();       
        }
        else
        {
            AudioManager.SharedInstance.SoundBgOff();
        }
    }

    void UpdateEffectsControl(bool isOpen)
    {
        if (isOpen)
        {
            GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect = true;
        }
        else
        {
            GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect = false;
        }

        // In this class only the particle toggle calls Serialize.
        GameProfile.SharedInstance.Serialize();
    }

    void UpdateSoundControl(bool isOpen)
    {
        if (isOpen)
        {
            AudioManager.SharedInstance.SoundEffectOn();       
        }
        else
        {
            AudioManager.SharedInstance.SoundEffectOff();
        }
    }

    private void onRecvUID(string serverUID)
    {
        // Applies the same spacing as the open path to the reply.
        string v = serverUID;
        v = v.Insert(6, " ");
        v = v.Insert(13, " ");
        AccountIDInput.text = v;
    }

}
