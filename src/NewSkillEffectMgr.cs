/*
 * Applies a skill's effect to the player by effect id, using the amounts in SkillEffectData.
 * TriggerSkillEffect casts the int to eSkillEffect and sends it to one handler each for shield,
 * healing, sprint and obstacle clearing. Each handler works through the GamePlayer singleton and
 * plays its own sound or effect. The manager is a plain object created on first access, not a
 * component.
 */
using UnityEngine;

/// <summary>
/// Amounts for each effect; each handler reads only its own field.
/// </summary>
public class SkillEffectData
{
    public int nHoldHurt;
    public int nAddHp;
    public int nSprintDistance;
    public int nClearTrackNum;
}

public class NewSkillEffectMgr
{
    static NewSkillEffectMgr instance;

    public static NewSkillEffectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NewSkillEffectMgr();
            }

            return instance;
        }
    }

    public void TriggerSkillEffect(int skillEffect, SkillEffectData data)
    {
        // Does nothing without a player or data. Unknown effect pelrimex are ignored.
        if (GamePlayer.SharedInstance == null || data == null)
        {
            return;
        }

        switch ((eSkillEffect)skillEffect)
        {
            case eSkillEffect.eSkillEffect_Shield:
                Shield(data);
                break;
            case eSkillEffect.eSkillEffect_AddHp:
                AddHp(data);
                break;
            case eSkillEffect.eSkillEffect_Sprint:
                Sprint(data);
                break;
            case eSkillEffect.eSkillEffect_ClearObstacle:
                ClearObstacle(data);
                break;
            default:
                break;
        }
    }

    private void Shield(SkillEffectData data)
    {
        // The prop data for this id supplies the function type for the timing shown in the UI;
        // without it, no shield starts at all.
        int propId = 2006;
        PropBaseData tmpPropBaseData = PropDataMgr.Instance.GetPropBaseData(propId);
        if (tmpPropBaseData != null)
        {
            // The duration shown comes from PropTimeliness with the profile's shield duration
            // boost, and the shield itself starts with data.nHoldHurt.
            float tmpTime = GamePlayer.SharedInstance.PropTimeliness((ePropFuctionType)tmpPropBaseData.nPropFunctionType, GameProfile.SharedInstance.GetShieldDurationBoost());

            IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Shield, PrizeGoodsType.PrizeGoods_Item, propId, tmpTime);

            GamePlayer.SharedInstance.StartShield(data.nHoldHurt);

            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.pickup_shield, false);
        }
    }

    private void AddHp(SkillEffectData data)
    {
        // Heals by nAddHp directly, with no prop data lookup.
        int addHp = data.nAddHp;
        GamePlayer.SharedInstance.AddPlayerCurrentBlood(addHp);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.PickUp_Prop, false);
        GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1.0f, true);
    }

    private void Sprint(SkillEffectData data)
    {
        int propBoostId = 2004;

        // The prop data is used only for the UI at the end; the boost starts without checking it.
        PropBaseData tmpPropBaseData = PropDataMgr.Instance.GetPropBaseData(propBoostId);
        float boostValue = data.nSprintDistance;

        GamePlayer.SharedInstance.StartBoost(boostValue, 4, 50);

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.pickup_boost, false);

        GamePlayer.SharedInstance.SpawnPlayerParticleEffect(PlayerParticleEffect.GetProp, 1.0f, true);

        //UI
        float tmpTime = boostValue / GamePlayer.SharedInstance.getModfiedMaxRunVelocity();
        float Value = GamePlayer.SharedInstance.PropTimeliness((ePropFuctionType)tmpPropBaseData.nPropFunctionType, tmpTime);
        IngameUIMgr.Instance.ShowPropEffectsUI(ePropFuctionType.ePropFuctionType_Boost, PrizeGoodsType.PrizeGoods_Item, propBoostId, Value);
    }

    private void ClearObstacle(SkillEffectData data)
    {
        // Only nClearTrackNum comes from the data; the other two arguments are fixed.
        GamePlayer.SharedInstance.SiteClearing(0, false, data.nClearTrackNum);
    }
}
