/*
 * Singleton that loads its dialog through UIDialogMgr on first access and forwards open, close,
 * pause and resume to its IngameBtnMainUI panel. Each call does nothing in ePlayGameMode_Fuben
 * while LevelToPlay is at most 300005, and nothing when no panel is assigned.
 */
using UnityEngine;

public class SkillBtnMgr : MonoBehaviour
{
	private static SkillBtnMgr instance=null;

	public static SkillBtnMgr Instance
	{
		get
		{ 
			if (instance == null)
			{
				// The component on the loaded object becomes the instance, and later accesses
				// reuse it.
				GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_SkillBtnMgr);
				instance= go.GetComponent<SkillBtnMgr>();
			}

			return instance;
		}
	}

	public IngameBtnMainUI mIngameBtnMainUI;

	/// <summary>
	/// isResetData defaults to true, so a plain open refills the buttons from config.
	/// </summary>
	public void OpenIngameBtnMainUI(bool isResetData = true)
	{
		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben && GameLevelMgr.SharedInstance.LevelToPlay <= 300005)
		{
			return;
		}

		if (mIngameBtnMainUI != null)
		{
			mIngameBtnMainUI.OpenIngameBtnMainUI(isResetData);
		}
	}

	public void CloseIngameBtnMainUI()
	{
		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben && GameLevelMgr.SharedInstance.LevelToPlay <= 300005)
		{
			return;
		}
		if (mIngameBtnMainUI != null)
		{
			mIngameBtnMainUI.CloseIngameBtnMainUI();
		}
	}

	public void Pause()
	{
		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben && GameLevelMgr.SharedInstance.LevelToPlay <= 300005)
		{
			return;
		}
		if (mIngameBtnMainUI != null)
		{
			mIngameBtnMainUI.Pause();
		}
	}

	public void UnPause()
	{
		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben && GameLevelMgr.SharedInstance.LevelToPlay <= 300005)
		{
			return;
		}
		if (mIngameBtnMainUI != null)
		{
			mIngameBtnMainUI.UnPause();
		}
	}
	
	
	
	
	
}
