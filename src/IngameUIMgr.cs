/*
 * Acts as a lazily created singleton hub for the in-game HUD. The first read of Instance loads the
 * in-game dialog through UIDialogMgr and caches its IngameUIMgr component, and every later call
 * goes to that cached object. Each public method forwards to one or more serialized child panels:
 * main HUD, target progress, combo, tutorial, level-start tip and guide tip. Any panel reference
 * that is null is skipped, so calls do nothing when a panel is not wired. A few methods also pull
 * in panels owned by other singletons, opening or closing several pieces of the HUD together.
 */
using UnityEngine;

/// <summary>
/// Plain data holder pairing a GameObject with a float wait time and a bool flag; it has no methods
/// of its own.
/// </summary>
class Hide_Item_Struct
{
    public GameObject mItem;
    public float dWaitTime;
    public bool bAdd;
}

public class IngameUIMgr : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, assigned only inside the Instance getter, so it stays null until Instance
    /// is first read.
    /// </summary>
    private static IngameUIMgr instance;
    public IngameMainUI mIngameMainUI;
    public TargetProgressUI mTargetProgressUI;
    public ComboMainUI mComboMainUI;
    public TutorialUI mTurorialUI;
	public LevelStartTipUI mLevelStartTipUI;
    public GuidTipUI mGuidTipUI;
    public static IngameUIMgr Instance
    {
        get { 
            if(instance == null) {
                // If the loaded object carries no IngameUIMgr, GetComponent yields null, instance
                // stays null, and the next read of Instance calls LoadDialog again.
                GameObject ui = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndIngameMgr);
                instance = ui.GetComponent<IngameUIMgr>();
            }
            return IngameUIMgr.instance;
        }
    }
    
    /*****************************************************************************/
    //游戏教程
    public void OpenTutorialUI(TouchDirection dir)
    {
        if (mTurorialUI != null)
        {
            mTurorialUI.OpenTutorialUI(dir);
        }
    }
    
    public void CloseTutorialUI()
    {
        if (mTurorialUI != null)
        {
            mTurorialUI.CommCloseUI();
        }
    }

    /*****************************************************************************/

    //连击动画
    public void UpdateComboMainUI(string str = "")
    {
        // Uses Unity's object truth test, so a destroyed combo component counts as missing;
        // updates sent while the combo panel is inactive in the hierarchy are dropped, not queued.
        if (mComboMainUI && mComboMainUI.gameObject.activeInHierarchy)
        {
            mComboMainUI.UpdateComboMainUI(str);
        }
    }
    
    public void CloseComboMainUI()
    {
        if (mComboMainUI)
        {
            mComboMainUI.CloseComboUI();
        }
    }


    /*****************************************************************************/
    //任务进度条
    public void OpenTargetProgressUI(int nLevelId)
    {
        if (mTargetProgressUI != null)
        {
            // Both the target list and the level run progress bar are opened from the same level
            // id, while CloseTargetProgressUI and CloseLevelRunProgressBar close them separately.
            mTargetProgressUI.OpenTargetProgressUI(nLevelId);
            mTargetProgressUI.OpenLevelRunProgressUI(nLevelId);
        }
    }
    
    public void CloseTargetProgressUI()
    {
        if (mTargetProgressUI != null)
        {
            mTargetProgressUI.CloseTargetProgressUI();
        }
    }
    
    public void CloseLevelRunProgressBar()
    {
        if (mTargetProgressUI != null)
        {
            mTargetProgressUI.CloseLevelRunProgressUI();
        }
    }

	/*****************************************************************************/
	//关卡开始动画
	public void OpenLevelStartTipUI()
	{
		if (mLevelStartTipUI != null)
		{
			mLevelStartTipUI.Open();
		}
	}
	
	public void CloseLevelStartTipUI()
	{
		if (mLevelStartTipUI != null)
		{
			mLevelStartTipUI.Close();
		}
	}

    /*****************************************************************************/
    //游戏主UI
    public void OpenIngameMainUI(bool isResetSkillBtnDate = true)
    {
        // Besides the main HUD, the PVP panel is shown only in PVP play and the boss panel only in
        // boss mode; the skill buttons are opened last in every case, with the reset flag passed
        // through (default true).
        if (mIngameMainUI != null)
        {
            mIngameMainUI.OpenIngameMainUI();
        }

        if (GamePlayer.SharedInstance.mIsPVP)
        {
            PVPPlayUI.Instance.Open();
        }
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
        {
            BossGamingUIMgr.Instance.Open();
        }
        SkillBtnMgr.Instance.OpenIngameBtnMainUI(isResetSkillBtnDate);
    }
    
    /// <summary>
    /// One call tears down the main HUD together with the low-health warning, both progress
    /// displays and the skill buttons.
    /// </summary>
    public void CloseIngameMainUI()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.CloseIngameMainUI();
        }

        CloseBloodTipEffect();
        CloseTargetProgressUI();
        CloseLevelRunProgressBar();
        SkillBtnMgr.Instance.CloseIngameBtnMainUI();
    }

    /// <summary>
    /// The methods from here on are mostly one-line forwards to the main HUD, and each is a no-op
    /// when mIngameMainUI is unset.
    /// </summary>
    public void ShowPropEffectsUI(ePropFuctionType funcType, PrizeGoodsType goodsType, int goodsID, float countDownTime)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.ShowPropEffectsUI(funcType, goodsType, goodsID, countDownTime);
        }
    }

    public void HidePropEffectsUI()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.HidePropEffectsUI();
        }
    }

    public void SetWaitGameCountDown(int number)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.SetWaitGameCountDown(number);
        }
    }

    public void SetUIPauseGameState(bool isPause)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.SetUIPauseGameState(isPause);
        }
    }

    public void SetCoin(int coin)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.SetCoin(coin);
        }
    }
    
    public void SetScore(int score)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.SetScore(score);
        }
    }

    public void UpdataPlayerBlood()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.UpdataPlayerBlood();
        }
    }

    /// <summary>
    /// Pairs the main HUD's low-health effect with the guide tip's blood-running-out message;
    /// CloseBloodTipEffect undoes both, and CloseIngameMainUI calls it.
    /// </summary>
    public void ShowBloodTipEffect()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.ShowBloodTipEff();
        }
        if (mGuidTipUI != null)
        {
            mGuidTipUI.BloodRunOutTip();
        }
    }

    public void CloseBloodTipEffect()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.CloseBloodTipEff();
        }
        if (mGuidTipUI != null)
        {
            mGuidTipUI.CloseBloodRunOutTip();
        }
    }

    public void UpdataPickDropItemNum()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.UpdataPickDropItemNum();
        }
    }

    public void UpdataCatchEnemyUI()
    {
    }
    
    public void PauseGame()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.PauseGame();
        }
    }

    public void UnPauseGame()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.UnPauseGame();
        }
    }

    public void SetTipTrack(eAppearObject apearObj)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.SetTipTrack(apearObj);
        }
    }

    public void FadeOutTipTrack()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.FadeOutTipTrack();
        }
    }

    public void ResetData()
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.ResetData();
        }
    }
    //update button appearance
    public void UpdateSkillSlotsProcess(float progressValue)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.UpdateSkillSlotsProcess(progressValue);
        }
    }
    public void UpdateSpellsBtnUI(bool isCanTrigger)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.UpdateSpellsBtnUI(isCanTrigger);
        }
    }
    public void ResetSpellsData(BonusItemType specificType)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.ResetSpellsData(specificType);
        }
    }
    public void PVP_SetEnemyScore(int nScore)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.PVP_SetEnemyScore(nScore);
        }
    }
    public void PVP_SetEnemyIcon(int nEnemy)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.PVP_SetEnemyIcon(nEnemy);
        }
    }
    public void ControlCollider(bool isCanCollider)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.ControlCollider(isCanCollider);
        }
    }
    public void ShowReurrectSuccessEffect(Vector3 pos,bool isCalculate = true)
    {
        if (mIngameMainUI != null)
        {
            // Goes through the static Instance rather than this object, so the effect plays on the
            // singleton's main HUD; reading Instance can load the HUD dialog when none is cached.
            IngameUIMgr.Instance.mIngameMainUI.OnShowShoeEffect(pos, isCalculate);
        }
    }
    
    /*****************教学、提示功能********************/
    public void OpenGuidTipUI(int itemID,string strName , string strTip)
    {
        if(mGuidTipUI != null)
        {
            mGuidTipUI.OpenGuidTipUI(itemID ,strName , strTip);
        }
    }
    public void OpenSpecialTipUI(eSpecialTip state)
    {
        if (mGuidTipUI != null)
        {
            mGuidTipUI.OpenSpecialTipUI(state);
        }
    }
    public void IsShowSkillBtn(bool bIsShow)
    {
        if (mIngameMainUI != null)
        {
            mIngameMainUI.IsShowSpellsBtn(bIsShow);
        }
    }
    public void CloseTipsUI()
    {
        if(mGuidTipUI != null)
        {
            mGuidTipUI.CloseTipUI();
        }
    }
    public void ClearGuidTipDate()
    {
        if(mGuidTipUI != null)
        {
            mGuidTipUI.ClearDate();
        }
    }
    /*********************漏斗部分**********************/
    public void SetDropInGameUI(int num)
    {
        if(mIngameMainUI != null)
        {
            // The coin drop counter is reached through the main HUD's DropCoinMgr, so it is only
            // updated when the main HUD is wired.
            mIngameMainUI.DropCoinMgr.SetDropCoinNum(num);
        }
    }
    public void CloseDropInGameUI()
    {
        if(mIngameMainUI != null)
        {
            mIngameMainUI.DropCoinMgr.Close();
        }
    }
}
