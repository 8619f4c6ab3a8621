/*
 * Owns a fixed list of CommonSkillBtn slots and fills them from the in-game skill config. A skill
 * is shown only if its game-mode list matches the current mode, or lists PVP while the player is
 * in PVP. Opening can refill the slots; it then parks every slot at x = -200 and slides the active
 * ones in one by one. Refilled buttons are paused, so their cooldowns start only when their own
 * slide ends. Pause, UnPause and close pass through to the active buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IngameBtnMainUI : MonoBehaviour
{
	
	public List<CommonSkillBtn> mCommonSkillBtnList;


	
	// Use this for initialization
	void Start () {
	
	}

	public void OpenIngameBtnMainUI(bool isResetData)
	{
		// An already open panel is neither refilled nor animated again.
		if (gameObject.activeSelf)
		{
			return;
		}

		gameObject.SetActive(true);
		
		if (isResetData)
		{
			UpdateSkillBtn();
		}

		ResetAllPos();

		StartCoroutine("AppearSkillBtn");

	}

	/// <summary>
	/// Resumes the button's paused tweens once its slide time has passed.
	/// </summary>
	IEnumerator StartUnPause(CommonSkillBtn btn, float time)
	{
		yield return new WaitForSeconds(time);
		btn.UnPause();
		yield return 0;
	}

	IEnumerator AppearSkillBtn()
	{
		// Each slide takes 0.5 seconds and the next starts 0.25 seconds later, so three active
		// buttons start at 0, 0.25 and 0.5 seconds.
		float appearTime = 0.5f;
		int count = mCommonSkillBtnList.Count;
		for (int i = 0; i < count; i++)
		{
			if (mCommonSkillBtnList[i].gameObject.activeSelf)
			{
				mCommonSkillBtnList[i].FadeOut(appearTime);
				StartCoroutine(StartUnPause(mCommonSkillBtnList[i], appearTime));
				yield return new WaitForSeconds((float)appearTime / 2);
			}
		}
		yield return 0;
	}

	/// <summary>
	/// A null mode list hides the skill. A PVP entry matches whenever the player is in PVP,
	/// whatever the game mode.
	/// </summary>
	bool CheckIsShowBtn(int[] playModelArr)
	{
		if (playModelArr == null)
		{
			return false;
		}

		int count = playModelArr.Length;
		for(int i =0; i < count; i++)
		{
			int model = playModelArr[i];
			if (model == (int)ePlayGameMode.ePlayGameMode_PVP && GamePlayer.SharedInstance.mIsPVP)
			{
				return true;
			}

			if (model == (int)GameController.SharedInstance.mPlayGameMode)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Slots are filled in the dictionary's enumeration order; configured skills beyond the slot
	/// count are dropped.
	/// </summary>
	private void UpdateSkillBtn()
	{
		Dictionary<int, IngameSkillEffectValue> dicEffectValue = LoadConfigMgr.Instance.mDicIngameEffectValueConfig;


		int index = 0;
		IngameSkillEffectValue ingameValue = null;
		foreach (int key in dicEffectValue.Keys)
		{
			if (index >= mCommonSkillBtnList.Count)
			{
				break;
			}

			if (CheckIsShowBtn(dicEffectValue[key].nGamePlayModelArr) == false)
			{
				continue;
			}
			
			ingameValue = dicEffectValue[key];
	
			eSkillEffect eSkillType = (eSkillEffect)ingameValue.skillType;
	
			SkillEffectData data = new SkillEffectData();
			// Only the field that matches the skill type gets nSkillValue; other types leave
			// SkillEffectData at its defaults.
			if(eSkillType == eSkillEffect.eSkillEffect_Shield)
			{
				data.nHoldHurt = ingameValue.nSkillValue;
			}
			else if(eSkillType == eSkillEffect.eSkillEffect_AddHp)
			{
				data.nAddHp = ingameValue.nSkillValue;
			}
			else if(eSkillType == eSkillEffect.eSkillEffect_Sprint)
			{
				data.nSprintDistance = ingameValue.nSkillValue;
			}
			else if(eSkillType == eSkillEffect.eSkillEffect_ClearObstacle)
			{
				data.nClearTrackNum = ingameValue.nSkillValue;
			}
	
			string strIcon = ingameValue.strIcon;
			int nSkillCD = ingameValue.nSkillCD;
	
			mCommonSkillBtnList[index].OpenCommonSkillBtn((eSkillEffect)ingameValue.skillType, ingameValue.ID,
				                                 data, strIcon, nSkillCD, ingameValue.strDesType);

			mCommonSkillBtnList[index].FillSkillCost(ingameValue.nCostNums, ingameValue.nCostType,ingameValue.nUseSkillCount, ingameValue.nTriggerTipHp);



			// Holds the cooldown just started by OpenCommonSkillBtn until AppearSkillBtn resumes
			// it.
			mCommonSkillBtnList[index].Pause();
			
			index++;
		}
		
		// Closes slots left without a skill.
		for(int i = index; i < mCommonSkillBtnList.Count; i++)
		{
			mCommonSkillBtnList[i].CloseCommonSkillBtn();
		}
	}
	
	
	public void CloseIngameBtnMainUI()
	{
		gameObject.SetActive(false);
		
		// Cancels pending slides and resumes. Buttons are only reset, not closed, so they keep
		// their step and cooldown.
		StopAllCoroutines();
		int count = mCommonSkillBtnList.Count;
		for(int i=0; i < count; i++)
		{
			if (mCommonSkillBtnList[i].gameObject.activeSelf)
			{
				mCommonSkillBtnList[i].ResetData();
			}
		}
	}
	
	public void Pause()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		int count = mCommonSkillBtnList.Count;
		for(int i=0; i < count; i++)
		{
			if (mCommonSkillBtnList[i].gameObject.activeSelf)
			{
				mCommonSkillBtnList[i].Pause();
			}
		}
	}
	
	public void UnPause()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		int count = mCommonSkillBtnList.Count;
		for(int i=0; i < count; i++)
		{
			if (mCommonSkillBtnList[i].gameObject.activeSelf)
			{
				mCommonSkillBtnList[i].UnPause();
			}
		}
	}

	/// <summary>
	/// Moves every slot off-screen, including inactive ones.
	/// </summary>
	void ResetAllPos()
	{
		int count = mCommonSkillBtnList.Count;
		for(int i=0; i < count; i++)
		{
			mCommonSkillBtnList[i].ResetPosAndData();
		}
	}
	
}
