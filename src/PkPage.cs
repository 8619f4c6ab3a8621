/*
 * Runs the PvP panel as a dialog that is loaded on first use and cached, and switches among its
 * sub pages: name entry, face picker, room list, search, ranking and the play UI. ShowSubPage
 * hides every sub page and then shows one, sending the rank page and the play UI through their own
 * Open and Close calls. Open picks the first sub page by whether a PvP account is registered.
 * Open, Show and Back also open or close the character-select window and its background as the
 * panel comes and goes.
 */
using UnityEngine;

public class PkPage : UIBaseDialog
{
	/// <summary>
	/// Cached panel component, filled the first time Instance is read.
	/// </summary>
	private static PkPage inc;
	
	public GameObject setNamePage;
	public GameObject selectFacePage;
    public GameObject selectRoomPage;
	public GameObject searchPage;
    public GameObject rankPage;
	
	public SearchPageCS searchPageCS;
	public PVPPlayUI pvpPlayUI;
	public SetNamePage setNamePageCS;
	public SelectRoomPageCS selectRoomPageCS;
	
	public static PkPage Instance
	{
		// Loads the dialog and finds the PkPage among its children only on the first read. Every
		// read, even a cached one, sets the dialog manager's current dialog to this panel, so
		// simply reading Instance changes which dialog is current.
		get
		{
			if(inc == null)
			{
				GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PkPanelUI);
				inc = obj.GetComponentInChildren<PkPage>();
			}
			
            UIDialogMgr.Instance.mCurrentDialog = inc;
			return inc;
		}
	}
	
	/// <summary>
	/// Passing null hides every sub page and shows none.
	/// </summary>
	public void ShowSubPage(GameObject showOne)
	{
		setNamePage.SetActive(false);
		selectFacePage.SetActive(false);
		selectRoomPage.SetActive(false);
		searchPage.SetActive(false);
        // The rank page and the play UI are closed through their components, not with SetActive,
        // so their own close logic runs.
        rankPage.GetComponent<RankPage>().Close();
        PVPPlayUI.Instance.Close();
		
		if(showOne != null)
		{
            // The play UI is matched by its GameObject and opened through PVPPlayUI, so its Open
            // logic runs as well.
            if(showOne == PVPPlayUI.Instance.gameObject)
            {
                PVPPlayUI.Instance.Open();
            }
            else if(showOne == rankPage)
            {
                rankPage.GetComponent<RankPage>().Open();
            }
            else
		    {
                showOne.SetActive(true);
            }
		}
	}

    public void Open()
    {
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1.0f, 1.0f, false);

        this.gameObject.SetActive(true);
		
		// A registered account goes straight to the room list. Without one, the player starts at
		// name entry.
		if(ISingleton<PVPLogic>.Instance.HasRegisterAccount)
		{
            selectRoomPageCS.Show();
		}
		else
		{
			ShowSubPage(setNamePage);
		}

        // The character-select window closes, but its background is turned on to sit behind this
        // panel.
        WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);
        WndCharacterSelectUIMgr.Instance.OpenBg(true);
    }

    public void Show(bool isShow)
    {
        // Showing closes the play UI first. Hiding also removes the character-select background.
        if(isShow)
        {
            PVPPlayUI.Instance.Close();
        }
        this.gameObject.SetActive(isShow);

        if (!isShow)
        {
            WndCharacterSelectUIMgr.Instance.CloseWndCharacterSelectUI(false);
            WndCharacterSelectUIMgr.Instance.CloseBg();
        }
        else
        {
            WndCharacterSelectUIMgr.Instance.OpenBg(true);
        }
    }

	public void OpenPlayUI()
    {
        PVPPlayUI.Instance.Open();
	}

    /// <summary>
    /// Returns to character select and registers its opener as the shop main UI's pre-window
    /// callback.
    /// </summary>
    public void Back()
    {
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1.0f, 1.0f, false);

        this.gameObject.SetActive(false);
        WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI();
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = new UIBase.preWindowOpenCallBack(WndCharacterSelectUIMgr.Instance.OpenWndCharacterSelectUI);
    }
	
    /// <summary>
    /// Unlike Back, this only hides the panel and leaves character select alone.
    /// </summary>
    public void Close()
    {
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close, false, 1.0f, 1.0f, false);

        this.gameObject.SetActive(false);
    }

	/// <summary>
	/// Shows the room list without asking for the current integral, unlike ToSelectRoomPage.
	/// </summary>
	public void ToSelectRoomPageInit() {
        selectRoomPageCS.Show();
    }
    public void ToSelectRoomPage()
	{
        // Asks for the current integral with the room page's label update as the callback, so the
        // number refreshes when the reply arrives.
        ISingleton<PVPLogic>.Instance.ReqCurGainIntegral(selectRoomPageCS.UpdateIntegralUI, false);
		ShowSubPage(selectRoomPage);
		
		// The forced-guide check runs only when the room page carries a SelectRoomPageCS.
		SelectRoomPageCS cs = selectRoomPage.GetComponent<SelectRoomPageCS>();
		if(cs != null)
		{
			cs.CheckIsForceGuide();
		}
	}

	public void BackToSetNamePage()
	{
		ShowSubPage(setNamePage);
	}
	
	public void ToRankPage()
	{
        ShowSubPage(rankPage);
	}
	
	public void ShowSearchPage()
	{
		ShowSubPage(searchPage);
	}
	
	public void ShowFighterInfo()
	{
	}
}
