/*
 * Drives a character shop panel: OpenCharacterStore and CloseCharacterStore toggle its GameObject,
 * and UpdataCharacterStore refreshes it for one character and theme id. The refresh sets the name
 * label and role grid, picks the lock, unlock or theme-info panel, and marks which theme slot is
 * selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterStore : MonoBehaviour
{
	public UILabel		mCharNameLabel;
	public RoleLockItemUI mLockStateUI ;
	public RoleUnLockItemUI mUnLockStateUI ;
	public CharacterThemeInfoPanel mCharacterThemeInfo;
	public RoleGrid mRoleGrid;
	/// <summary>
	/// Theme slot buttons: index 0 is the default look, indexes 1 and 2 show configured themes, so
	/// at least three entries are needed.
	/// </summary>
	[SerializeField]private List<CharacterThemeItem> mCharacterThemeList;
	public CharacterStore()
	{
		
	}

	public void OpenCharacterStore()
	{
		NGUITools.SetActive(gameObject, true);
	}
	
	public void UpdataCharacterStore(CharacterStats characterState, int themeId = 0)
	{
		UpdataCharInfo(characterState, themeId);
		UpdataCharLockState(characterState, themeId);
		UpdateCharThemeState(characterState, themeId);
	}
	//刷新角色在商店界面的信息
	private void UpdataCharInfo(CharacterStats charStats, int themeId)
	{
		string name;
		// The theme name is used only when the theme id belongs to this character; otherwise
		// displayName is shown.
		if(CharacterThemeData.Instance.isThemeIdMatchCharId(themeId, charStats.characterId))
		{
			name = CharacterThemeData.Instance.getThemeNameByThemeId(themeId);
		}
		else
		{
			name = charStats.displayName;
		}
		mCharNameLabel.text = name;
		if(mRoleGrid != null)
		{
			mRoleGrid.UpdataRoleGrid(charStats, themeId, true, true);
		}
	}

	//刷新角色在商店界面的锁定状态
	public void UpdataCharLockState(CharacterStats charStats, int themeId)
	{
		// Checked in order: an unowned theme shows the theme info panel even for an unlocked
		// character; otherwise unlocked or limited characters get the unlock panel and the rest
		// the lock panel.
		if(!CharacterThemeData.Instance.hasCurrentTheme(themeId))
		{
			if(mLockStateUI != null)
			{
				mLockStateUI.CloseRoleLockItemUI();
			}
			if(mUnLockStateUI != null)
			{
				mUnLockStateUI.CloseRoleUnLockItemUI();
			}
			if(mCharacterThemeInfo != null)
			{
				mCharacterThemeInfo.Open(charStats, themeId);
			}
		}
		else if(charStats.unlocked || charStats.limited)
		{
			if(mLockStateUI != null)
			{
				mLockStateUI.CloseRoleLockItemUI();
			}
			if(mUnLockStateUI != null)
			{
				mUnLockStateUI.OpenRoleUnLockItemUI(charStats);
			}
			if(mCharacterThemeInfo != null)
			{
				mCharacterThemeInfo.Close();
			}
		}
		else
		{
			if(mLockStateUI != null)
			{
				mLockStateUI.OpenRoleLockItemUI(charStats, themeId);
			}
			if(mUnLockStateUI != null)
			{
				mUnLockStateUI.CloseRoleUnLockItemUI();
			}
			if(mCharacterThemeInfo != null)
			{
				mCharacterThemeInfo.Close();
			}
		}

	}


	public void UpdateCharThemeState(CharacterStats characterState, int themeId)
	{
		CharacterInitData charInitData = null;
		LoadConfigMgr.Instance.mDicCharaterInitData.TryGetValue(characterState.characterId, out charInitData);
		bool btnTheme0Visible = false;
		if(charInitData != null)
		{
			int[] themePelrimex = charInitData.nCharacterThemeList;
			for(int index = 1; index < 3; index++)
			{
				// Slot index maps to theme entry index - 1; with one configured theme, slot 1 gets
				// it and slot 2 gets id 0 with the third argument true.
				if(index < (themePelrimex.Length+1))
				{
					mCharacterThemeList[index].setData(themePelrimex[index - 1], (themePelrimex[index - 1] == themeId), false, characterState);
					if(themePelrimex[index - 1] == themeId)
					{
						btnTheme0Visible = true;
					}
				}
				else
				{
					mCharacterThemeList[index].setData(0, false, true, characterState);
				}
			}
		}
		// The default slot is selected when no configured theme equals themeId, including when
		// init data is missing and slots 1 and 2 are left unchanged.
		mCharacterThemeList[0].setData(characterState.characterId, !btnTheme0Visible, characterState);
	}
	
	public void CloseCharacterStore()
	{
		NGUITools.SetActive(gameObject, false);
	}



	public void UpdateLevelModeGuideBtn(bool isGuide)
	{
		mLockStateUI.UpdateLevelModeGuideBtn(isGuide);
	}


}
