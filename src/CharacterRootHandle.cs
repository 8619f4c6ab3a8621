/*
 * Drives a two-slot carousel for browsing characters. Awake creates two CharacterSelectInfo
 * children under the move control and registers them as its moving transforms. The previous and
 * next buttons ask the move control to slide. StartMove switches mShowIndex to the other slot,
 * steps mCurrentPage with wrap-around and loads that character's model there. MoveFinshed then
 * closes the slot that slid away and fills in the new slot's buttons, idle animation and sound.
 * characterIdList maps pages to character ids and must exist before any page lookup, which
 * OpenCharacterRootUI ensures on the first open.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterRootHandle : MonoBehaviour
{
    [SerializeField]
    private GameObject mPreRoleBtn;

    [SerializeField]
    private GameObject mNextRoleBtn;

    [SerializeField]
    private UIMoveControl mUIMoveControl;

    private List<CharacterSelectInfo> mCharacterSelectInfoList;
	
    /// <summary>
    /// Character ids in page order, indexed by mCurrentPage; null until initCharacterList runs.
    /// </summary>
    private List<int> characterIdList;

	[SerializeField]
	private GameObject mCharacterCollider;

    /// <summary>
    /// mMaxPage is the page count used for wrap-around and is reset to characterIdList.Count on
    /// every OpenCharacterRootUI. mShowIndex is 0 or 1 and picks the slot on screen; the other slot
    /// is (mShowIndex + 1) % 2.
    /// </summary>
    private int mMaxPage  = 0;  
    private int mCurrentPage = 0;
    private int mShowIndex = 0;

    /// <summary>
    /// Set from StartMove until MoveFinshed, or until OpenCharacterRootUI clears it; while set,
    /// navigation clicks are ignored.
    /// </summary>
    private bool bTweening = false;

    private void Awake()
    {
        UIEventListener.Get(mPreRoleBtn).onClick += OnClickPreRoleBtn;
        UIEventListener.Get(mNextRoleBtn).onClick += OnClickNextRoleBtn;
		UIEventListener.Get(mCharacterCollider).onClick += OnClickCharacter;

        mUIMoveControl.mCallbackMoveFinshed += MoveFinshed;
        mUIMoveControl.mCallbackStartMove += StartMove;

        mCharacterSelectInfoList = new List<CharacterSelectInfo>();
        // Two slots are created so the outgoing and incoming characters can both exist during a
        // slide.
        for(int i = 0; i < 2; ++i)
        {
            GameObject pChildGO = NGUITools.AddChild(mUIMoveControl.gameObject, (GameObject)Resources.Load("UI/CharacterSelectInfo", typeof(GameObject)));
            CharacterSelectInfo pCharacterSelectInfo = pChildGO.GetComponent<CharacterSelectInfo>();
            mCharacterSelectInfoList.Add(pCharacterSelectInfo);

            mUIMoveControl.mMoveTrans.Add(pCharacterSelectInfo.transform);
        }
    }

	void OnClickCharacter(GameObject go)
	{
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
        // Opens the upgrade panel for the character on the current page, then wires
        // back-navigation: the shop returns to the upgrade panel, and the upgrade panel returns to
        // the selection window.
        PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI(getCurrentCharacterStas(), 0, true);
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = PELRIMEXCharacterInfoMgr.Instance.OpenPELRIMEXUpgradePanelMainUI;
        PELRIMEXCharacterInfoMgr.Instance.mPELRIMEXCharacterInfoMainUI.PreWindowCallBack = WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI;
        PushGiftManager.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_OpenCharacterSelect, null);
	}

	/// <summary>
	/// characterIdList must already be built by initCharacterList or OpenCharacterRootUI. A
	/// duplicate id is ignored, so mMaxPage only grows for new pelrimex.
	/// </summary>
	public void AddCharId2TotalList(int charid)
	{
		if (characterIdList.Contains(charid))
			return;
		characterIdList.Add(charid);
		mMaxPage ++;
	}

	public CharacterStats getCurrentCharacterStas()
	{
		// Indexing throws if characterIdList is null or mCurrentPage is outside it, so a list must
		// be built before any page lookup.
		int characterId = characterIdList[mCurrentPage];
		return GameProfile.SharedInstance.GetActiveCharacterForID(characterId);
	}

	public void initCharacterList(List<CharacterStats> charList)
	{
		characterIdList = new List<int>();
		foreach(CharacterStats charState in charList)
		{
			characterIdList.Add(charState.characterId);
		}
	}

    public void OpenCharacterRootUI(CharacterStats charState)
    {
        if(this.gameObject.activeSelf == false)
            NGUITools.SetActive(this.gameObject, true);

        // The list is built only once. Later opens reuse it, along with any pelrimex added through
        // AddCharId2TotalList.
        if(characterIdList == null)
        	initCharacterList(CharacterListNetWork.Instance.Characters);
        // If charState's id is not in the list, mCurrentPage keeps its previous value while the
        // slot still shows charState.
        mMaxPage = characterIdList.Count;
        for(int i=0; i<characterIdList.Count; i++)
        {
            if(charState.characterId == characterIdList[i])
            {
                mCurrentPage = i;
                break;
            }
        }
        
        // Only the active slot is filled. The other slot is deactivated, and the tween flag is
        // cleared so the buttons respond again.
        mCharacterSelectInfoList[mShowIndex].Open();
        mCharacterSelectInfoList[mShowIndex].UpdateRoleModel(charState);
        mCharacterSelectInfoList[mShowIndex].UpdateCharacterSelectInfo(charState);
        mCharacterSelectInfoList[mShowIndex].PlayAnimation(GamePlayer.AnimType.kMyIdle);

        mCharacterSelectInfoList[(mShowIndex + 1) % 2].Close();
        bTweening = false;
    }

    void MoveFinshed(int page)
    {
        bTweening = false;
        // The slot that slid out is deactivated only once the slide has finished.
        mCharacterSelectInfoList[(mShowIndex + 1) % 2].Close();

        CharacterStats charState = getCurrentCharacterStas();

        if (charState != null)
        {
            PlayerStats playerState = GameProfile.SharedInstance.Player;
            mCharacterSelectInfoList[mShowIndex].UpdateCharacterSelectInfo(charState);
            mCharacterSelectInfoList[mShowIndex].PlayAnimation(GamePlayer.AnimType.kMyIdle);
			
			string name = charState.displayName;
			
            // The character's nSound value is cast to the sound enum and played.
            AudioManager.SharedInstance.PlaySound((AudioManager.Sound_List)(charState.nSound), false, 1f, 1f, true);
        }           
    }

    private int GetCurrentPage(bool isNext)
    {
        if(isNext)
        {
            mCurrentPage = ++mCurrentPage;
            // Wrap-around with mMaxPage = 3: next from page 2 gives 3, which becomes 0; previous
            // from page 0 gives -1, which becomes 2.
            mCurrentPage = mCurrentPage >= mMaxPage ? 0 : mCurrentPage;
        }
        else
        {
            mCurrentPage = --mCurrentPage;
            mCurrentPage = mCurrentPage < 0 ? (mMaxPage - 1):mCurrentPage;
        }

        return mCurrentPage;
    }

    void StartMove(int page, bool isNext)
    {
        // CloseUI hides only the outgoing slot's buttons; its model stays visible while it slides
        // out.
        mCharacterSelectInfoList[mShowIndex].CloseUI();
        bTweening = true;
        mShowIndex = (mShowIndex + 1) % 2;
        mCurrentPage = GetCurrentPage(isNext);

        mCharacterSelectInfoList[mShowIndex].Open();
        // The incoming slot gets its model now, with its buttons hidden; MoveFinshed fills them in
        // once the slide ends.
        mCharacterSelectInfoList[mShowIndex].UpdateRoleModel(getCurrentCharacterStas());
        mCharacterSelectInfoList[mShowIndex].CloseUI();
    }

    void OnClickPreRoleBtn(GameObject go)
    {
        // Clicks are dropped during a slide, so the page and the slot index each step once per
        // slide.
        if (bTweening) return;
        mUIMoveControl.MovePreTrans();
    }

    void OnClickNextRoleBtn(GameObject go)
    {
        if (bTweening) return;
        mUIMoveControl.MoveNextTrans();
    }
}
