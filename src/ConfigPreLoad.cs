/*
 * Loads the game's configuration tables in one coroutine step. StartPreLoad calls each loader on
 * the shared LoadConfigMgr instance in sequence, with no yield between calls, so the whole table
 * load finishes within a single frame. It then yields once so the caller can continue.
 * PreLoadController adds this component to a fresh object and waits on the coroutine before
 * advancing its progress bar. Other code reads these tables after startup: the email reward grant
 * and the server price patch both look up mDicItemData.
 */
using UnityEngine;
using System.Collections;

public class ConfigPreLoad : MonoBehaviour
{
    # region < Action List >

    private System.Action[] actionList;

    # endregion < Action List >



    # region < Execute >

    /// <summary>
    /// Every loader runs synchronously before the first yield. A slow table therefore stalls this
    /// frame rather than being spread across frames.
    /// </summary>
    public IEnumerator StartPreLoad()
    {
        // The item table is loaded first. LoadServerConfig and the mail reward code later look up
        // entries in mDicItemData and rely on it being filled.
        LoadConfigMgr.Instance.LoadItemData();
        LoadConfigMgr.Instance.LoadCharacterInitConfig();
        LoadConfigMgr.Instance.LoadCharacterUpData();
        LoadConfigMgr.Instance.LoadAchievementConfigData();
        LoadConfigMgr.Instance.LoadAchievementAwardConfigData();
        LoadConfigMgr.Instance.LoadDicDayAwardData();
        LoadConfigMgr.Instance.LoadDicDayTaskData();
        LoadConfigMgr.Instance.LoadTrackPathConfigData();
        LoadConfigMgr.Instance.LoadBossTrackPathConfigData();
        LoadConfigMgr.Instance.LoadFbConfigData();
        LoadConfigMgr.Instance.LoadLevelTaskConfigData();
        LoadConfigMgr.Instance.LoadTgTaskConfigData();
        LoadConfigMgr.Instance.LoadTrackScoreStageConfigData();
        LoadConfigMgr.Instance.LoadLetterNameConfigData();
        LoadConfigMgr.Instance.LoadLotteryData();
        LoadConfigMgr.Instance.LoadSuperGiftData();
        LoadConfigMgr.Instance.LoadPropLeveUpConfigData();
        LoadConfigMgr.Instance.LoadCharacterSpellsData();
        LoadConfigMgr.Instance.LoadSoundConfigData();
        LoadConfigMgr.Instance.LoadPrewarPropConfigData();
        LoadConfigMgr.Instance.LoadPropEffectsConfigData();
        LoadConfigMgr.Instance.LoadPrizeConfigData();
        LoadConfigMgr.Instance.LoadSignInBasicRewardData();
        LoadConfigMgr.Instance.LoadSignInAccumulateRewardData();
        LoadConfigMgr.Instance.LoadPVPSceneConfig();
        LoadConfigMgr.Instance.LoadQuizData();
        LoadConfigMgr.Instance.LoadMysteryBoxPropData();
        LoadConfigMgr.Instance.LoadComboConfigData();
        LoadConfigMgr.Instance.LoadPackageRoadDataConfigData();
        LoadConfigMgr.Instance.LoadLevelUpPropConfig();
        LoadConfigMgr.Instance.LoadLimitCharacterConfig();
        LoadConfigMgr.Instance.LoadCharacterNameTag();
        LoadConfigMgr.Instance.LoadCharacterThemeConfig();
        LoadConfigMgr.Instance.LoadGameLeveRankConfig();
        LoadConfigMgr.Instance.LoadDicSkillEffectConfigData();
        LoadConfigMgr.Instance.LoadDicIngameSkillEffectValueConfigData();
        LoadConfigMgr.Instance.LoadDicBossResultConfigData();
        LoadConfigMgr.Instance.LoadDicBossLotteryConfigData();
        LoadConfigMgr.Instance.LoadDicBossTimeScoreAddConfigData();
        LoadConfigMgr.Instance.LoadDicBossBoxConfigData();
        LoadConfigMgr.Instance.LoadDicLevelOpenActionConfigData();

        // This single yield ends the coroutine one frame later. It is what lets
        // PreLoadController's yield on StartCoroutine resume and move on to the track prefabs.
        yield return 0;
    }

    # endregion < Execute >
}
