/*
 * Panel for a limited character whose time has run out, showing its name, texts and a 3D model
 * under characterRoot. Instance loads the dialog on first use. Show stores the close callback,
 * drops any earlier model, finds the character by id and fills the panel one frame later. Buying
 * and closing both hide the panel, may switch the active character back to the first one, and then
 * call the stored callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class LimitCharacterOutOfDataInfoPanelController : MonoBehaviour
{
    private static LimitCharacterOutOfDataInfoPanelController _instance;
	
	[SerializeField] private GameObject	mLimitObj;
	[SerializeField] private UILabel	mCharacterName;
	[SerializeField] private UILabel	mBtnText;
	[SerializeField] private UILabel	mLimitEndContent;
    [SerializeField] private GameObject   characterRoot;
    CharacterInitData config;
    CharacterStats currentCharacter;
    GameObject CharacterModel;
    /// <summary>
    /// Set only by the first unlockCharacter callback, and reset on each Show.
    /// </summary>
    bool boughted = false;
    System.Action OnCloseCallBack;
    
    public static LimitCharacterOutOfDataInfoPanelController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_LimitCharacterOutOfDataInfoPanel).GetComponent<LimitCharacterOutOfDataInfoPanelController>();
            }
            return _instance;
        }
    }
	public bool showing = false;
	/// <summary>
	/// If no character matches id, currentCharacter keeps the one from an earlier call.
	/// </summary>
	public void Show(int id,Action t,bool bCloseCharacterPackage)
	{
		if(bCloseCharacterPackage)
			NGUITools.SetActive(CharacterPackageInfoPanelController.Instance.gameObject, false);
        OnCloseCallBack = t;
		NGUITools.SetActive(mLimitObj, true);
		showing = true;
        boughted = false;
        if (CharacterModel != null)
        {
            Destroy(CharacterModel.gameObject);
            CharacterModel = null;
        }

        foreach (CharacterStats ch in GameProfile.SharedInstance.Characters)
        {
            if (ch.characterId == id)
            {
                currentCharacter = ch;
                break;
            }
        }
        StartCoroutine(StartToInitData(id));
	}

    IEnumerator StartToInitData(int id)
    {
        // Labels and model are filled at the end of the frame, not during Show.
        yield return new WaitForEndOfFrame();

        if (LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(id, out config))
        {
            mCharacterName.text = config.characterName;
            // mLimitedEndContent holds the body text at index 0 and the button text at index 1.
            mBtnText.text = config.mLimitedEndContent[1];
            mLimitEndContent.text = config.mLimitedEndContent[0];
            // The model is created under characterRoot and moved to characterRoot's layer.
            CharacterModel = AssetMgr.Instance.AddChlidTrans(characterRoot.transform, config.strLoadPath, eAssetType.eAssetType_Character);
            NGUITools.SetLayer(CharacterModel, characterRoot.layer);

            Animation ani = CharacterModel.animation;
            if (null != ani)
            {
                ani.Play(GamePlayer.SharedInstance.GetAnimNameByType(GamePlayer.AnimType.kMyIdle));
            }
        }
        else
        {
            Debug.LogError("当前的id在角色表中找不到数据.......id = " + id);
        }
    }
	
	/// <summary>
	/// Hides the panel before the unlock flow starts. The first callback marks the character
	/// bought. The other two make the first entry in Characters active, reset the theme to 0 and
	/// refresh the character screens. Each callback ends by calling the close callback.
	/// </summary>
	public void OnPurchase()
	{
        JustClosePanel();
        RolePurchaseUtil.Instance.unlockCharacter(currentCharacter, ()=> {
            boughted = true;
            if (OnCloseCallBack != null)
            {
                OnCloseCallBack();
            }
            return;
        }, ()=> { 
            GameProfile.SharedInstance.Player.activePlayerCharacter = GameProfile.SharedInstance.Characters[0].characterId;
            CharacterThemeData.Instance.currentThemeId = 0;
            PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
			WndCharacterSelectUIMgr.Instance.UpdateCharacterSelectUI();
            if (OnCloseCallBack != null)
            {
                OnCloseCallBack();
            }
            return;

        }, ()=> {
            GameProfile.SharedInstance.Player.activePlayerCharacter = GameProfile.SharedInstance.Characters[0].characterId;
            CharacterThemeData.Instance.currentThemeId = 0;
			PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
			WndCharacterSelectUIMgr.Instance.UpdateCharacterSelectUI();
            if (OnCloseCallBack != null)
            {
                OnCloseCallBack();
            }
            return;

        });
    }

    public void OnClose()
    {
        // Switches to the first character only when the character shown here is the active one.
        if (GameProfile.SharedInstance.Player.activePlayerCharacter == currentCharacter.characterId)
        {
            GameProfile.SharedInstance.Player.activePlayerCharacter = GameProfile.SharedInstance.Characters[0].characterId;
            CharacterThemeData.Instance.currentThemeId = 0;
        }
        PELRIMEXCharacterInfoMgr.Instance.UpdateCurrentPageData();
        WndCharacterSelectUIMgr.Instance.UpdateCharacterSelectUI();
        JustClosePanel();
        if (OnCloseCallBack != null)
        {
            OnCloseCallBack();
        }
    }

    /// <summary>
    /// Destroys the model and hides the panel, without changing the active character or calling the
    /// callback.
    /// </summary>
    private void JustClosePanel()
    {        
        if (CharacterModel != null)
        {
            Destroy(CharacterModel.gameObject);
            CharacterModel = null;
        }
        NGUITools.SetActive(mLimitObj, false);
        showing = false;
    }
}
