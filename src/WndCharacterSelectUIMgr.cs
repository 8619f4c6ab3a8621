/*
 * Main-screen controller that loads its dialog through UIDialogMgr on first access. Most calls are
 * passed to WndCharacterSelectUI or BackGroundUIMgr and skipped when the reference is unset.
 * OpenWndCharacterSelectUI sends the mail and rank requests and opens the screen for the active
 * character. It then chooses between a tutorial hand, the boss-guide flag, and a first-login chain
 * of push gift, announcement and sign-in. ShowDailyReward only sets a flag, which Update acts on
 * when gameplay is not running.
 */
using System.Collections.Generic;
using UnityEngine;


/*
  
  简单的主界面的调节地方；主界面控制器
  这是一个界面管理器，管理其他的区域的界面

*/

public class WndCharacterSelectUIMgr : MonoBehaviour
{
    static WndCharacterSelectUIMgr instance = null;
    public static WndCharacterSelectUIMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndCharacterSelectMgr);
                instance = obj.GetComponent<WndCharacterSelectUIMgr>();
            }
            return instance;
        }
    }
    
    public WndCharacterSelectUI mWndCharacterSelectUI;//主界面UI
    public BackGroundUIMgr mPlayBgMgr;
    /// <summary>
    /// Once true, neither OnClosePushWindows nor ShowAnnouncementWindow asks AnnouncementManager
    /// again, and sign-in is no longer opened.
    /// </summary>
    bool hasShowAnnouncement = false;
    
    
    
    
    bool toShowDailyReward = false;
    
    
    /// <summary>
    /// 开启主界面
    /// </summary>
    public void OpenWndCharacterSelectUI()
    {
        // On the flagged first request the full mail list is fetched; otherwise only the count is
        // fetched and passed to UpdateEmailTip.
        if (GlobalConfig.g_First_req_mail_num)
        {
            ISingleton<MailMgr>.Instance.ReqMailList(PlayerInfoDataMgr.g_Udid, PlayerInfoDataMgr.g_ChannelId);
        }        
        else
        {
            ISingleton<MailMgr>.Instance.ReqMailNum(PlayerInfoDataMgr.g_Udid, PlayerInfoDataMgr.g_ChannelId, UpdateEmailTip);
        }

        //首次才需要初始化先，不需要赛季切换后立即刷新；排除没有榜信息的情况
        if (GlobalConfig.g_First_Req_Rank_Info)
        {
            ISingleton<EndlessRankNetwork>.Instance.ReqEndlessRank(UpdateEndlessRankUI);
            ISingleton<EndlessRankNetwork>.Instance.ReqDropServerConfig();
            // The rank award config is requested only when the endless or level switch is on.
            if (TrackPiece.ENDLESS_SWITCH || TrackPiece.LEVEL_SWITCH)
            {
                ISingleton<EndlessRankNetwork>.Instance.ReqDropRankAwardConfig();
            }
        }
        if (GlobalConfig.g_First_Req_Rank_Range_Info)
        {
            ISingleton<EndlessRankNetwork>.Instance.ReqEndlessRankRangeConfig();
        }       
        
        if (mWndCharacterSelectUI != null)
        {
            // Registers this method as the shop's previous-window callback, so the shop can come
            // back through this same flow.
            PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = OpenWndCharacterSelectUI;
            if (GameProfile.SharedInstance.Player != null)
            {
                // The screen opens on the player's active character, or on index 0 when no player
                // profile exists.
                mWndCharacterSelectUI.OpenWndCharacterSelectUI((int)GameProfile.SharedInstance.Player.activePlayerCharacter);
            }
            else
            {
                mWndCharacterSelectUI.OpenWndCharacterSelectUI((int)0);
            }
        }

        LevelStats tlevelData = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);
        // When this flag is set, a tutorial hand points down at the level-mode button and the boss
        // guide and login chain are skipped for this call.
        if (tlevelData.bIsFirstPass)
        {
            PELRIMEXTutorialHandClick.Instance.Open(mWndCharacterSelectUI.mLevelModeBtn, true, eFingerDirection.eFingerDirection_Down);
            mWndCharacterSelectUI.UpdateLevelModeBtn(true);
        }
        else
        {
            if (GlobalConfig.bShouldGuideBoss)
            {
                // A pending boss guide is cleared here, on its own, and the level-mode update and
                // login chain wait for a later call.
                GlobalConfig.bShouldGuideBoss = false;
            }
            
            else
            {
                mWndCharacterSelectUI.UpdateLevelModeBtn(false);                               
                if(UIDialogMgr.Instance.bFirstLogin)
                {
                    // Cleared before the chain runs, so the chain runs once per login.
                    UIDialogMgr.Instance.bFirstLogin = false;
                    // If no push action runs, the next step is called directly; otherwise it is
                    // handed over as the close callback.
                    if (!ISingleton<PushGiftManager>.Instance.ExcutePushActionByActionId(Push_Action.Push_Action_GameStart, OnClosePushWindows))
                    {
                        OnClosePushWindows();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the announcement if it hasn't been shown. Sign-in opens only when no announcement was
    /// shown before or could be shown now.
    /// </summary>
    void OnClosePushWindows()
    {
        if (!hasShowAnnouncement)
        {
            hasShowAnnouncement = ISingleton<AnnouncementManager>.Instance.showAnnouncementWindow();
        }
        if (!hasShowAnnouncement)
        {
            PELRIMEXSignInMgr.Instance.Open();
        }
    }

    /// <summary>
    /// Lets other code mark the announcement as seen, so later calls skip both the announcement and
    /// sign-in.
    /// </summary>
    public void MarkedAnnouncementAsShowned()
    {
        hasShowAnnouncement = true;
    }

    

    public void ShowDailyReward()
    {
        toShowDailyReward = true;
    }

    public void ShowAnnouncementWindow()
    {
        if (!hasShowAnnouncement)
        {
            hasShowAnnouncement = ISingleton<AnnouncementManager>.Instance.showAnnouncementWindow();
        }
    }

    public void DisableCarouselPackageBtn ()
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.DisableCarouselPackageBtn();
        }        
    }

    private void Update()
    {
        // The flag set by ShowDailyReward is checked only outside gameplay; the login award window
        // opens once, while today's award is not yet taken.
        if (toShowDailyReward && !GameController.SharedInstance.IsGameStarted)
        {
            toShowDailyReward = false;
            if (GameProfile.SharedInstance.Player.bIsGetDayAward == 0)
            {
                DayAwardMgr.Instance.OpenDayAwardMainUI();
            }
        }
    }

    /// <summary>
    /// 关闭主界面
    /// </summary>
    public void CloseWndCharacterSelectUI(bool bCloseBg = false)
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.CloseWndCharacterSelectUI();
        }
    }
    public void UpdateCharacterTipsNum()
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdateCharacterTipsNum();
        }
    }

    public void UpdateAwardTipsNum()
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdateAwardTipsNum();
        }
    }

    public void OpenLotteryPanelUI()
    {
        LotteryPanelUI.Instance.Open();
    }

    public void UpdataCharMoney()
    {
        if (mPlayBgMgr != null)
        {
            mPlayBgMgr.UpdataPlayerMoney();
        }
    }

    public void UpdateCharGrid(int charID, int themeId)
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdateCharacterGrid(charID, themeId);
        }
    }

    public void OpenBg(bool isOpen = true)
    {
        if (mPlayBgMgr != null)
        {
            mPlayBgMgr.Open(isOpen);
        }
    }

    public void CloseBg()
    {
        if (mPlayBgMgr != null)
        {
            mPlayBgMgr.Close();
        }
    }

    public void UpdateCharacterSelectUI()
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdateCharacterSelectUI();
        }
    }

    public void UpdateEmailTip(int nEmailCount)
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdateEmailTips(nEmailCount);
        }
    }

    /// <summary>
    /// rankList is not read; the call only asks the UI to refresh.
    /// </summary>
    public void UpdateEndlessRankUI(List<EndlessRankData> rankList)
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdateEndlessRankUI();
        }
    }

    public void UpdatePrizeActivityTex()
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdatePrizeActivityTex();
        }  
    }

	public void UpdateRankBtnState(bool bIsShow)
	{
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.UpdateRankBtnState(bIsShow);
        }
	}

    public void UpdataCircleTip()
    {
        if (mWndCharacterSelectUI != null)
        {
            // Always passes false to UpdataCircleTip.
            mWndCharacterSelectUI.UpdataCircleTip(false);
        }
    }

    public CharacterStats getCurrentCharacterStas()
    {
        // Stays null when the UI reference is unset.
        CharacterStats tReturn = null;

        if (mWndCharacterSelectUI != null)
        {
            tReturn = mWndCharacterSelectUI.getCurrentCharacterStas();
        }

        return tReturn;
    }

    public void AddCharId2TotalList(int charid)
    {
        if (mWndCharacterSelectUI != null)
        {
            mWndCharacterSelectUI.AddCharId2TotalList(charid);
        }
    }
}
