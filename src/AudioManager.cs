using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the background music and the sound effects listed in SoundConfigData (one row per
/// Sound_List value: clip path, music or effect, looping). The music and effect switches of the
/// settings screen are kept in PlayerPrefs, so they hold across a restart.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The numbers are the SoundID column of SoundConfigData and the Sound column of
    /// CharacterInitData, so the order must not change.
    /// </summary>
    public enum Sound_List
    {
        Window_Open_Close,
        LevelUp_Get_Buy,
        Bg_InGame,
        PickUp_Prop,
        RollScoreA,
        Bg_UI,
        Obstacle_Hit_Fly,
        OpenBox,
        BoxShowing,
        BoxUIOpen,
        Get_Coin,
        MissileFlying,
        OnKey2TopLevel,
        PlayerJump,
        RollScoreEnd,
        TearDownNameOrCatchBox,
        pickup_Star,
        pickup_boost,
        pickup_shield,
        BoostEnd,
        BoostLoop,
        Draggable_Panel_Or_Drag_Level_Map,
        Failure,
        FatWomenIdle,
        Funny_Quiz,
        LanceOnLand,
        LuckyDrawOpenBox,
        LuckyDrawTheWinning,
        MissileExpose,
        MissionComplete,
        RattlerRunning,
        Resurgence,
        RollUI_Map_Drag_END,
        SignInSuccessfully,
        SmallWindowTips,
        Speed_Up,
        StepOnGas,
        StepOnTrail,
        ThrowLance,
        Win,
        hurt_male,
        pickup_Magnet,
        right,
        wrong,
    }

    private const string g_SoundBgStateKey = "SoundBgState";
    private const string g_SoundEffectStateKey = "SoundEffectState";

    static AudioManager sharedInstance = null;

    /// <summary>
    /// The scene's AudioManager when there is one; otherwise one is made on first use on a new
    /// object that is kept across scene loads.
    /// </summary>
    public static AudioManager SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
                if (sharedInstance == null)
                {
                    GameObject obj = new GameObject("AudioManager");
                    DontDestroyOnLoad(obj);
                    sharedInstance = obj.AddComponent<AudioManager>();
                }
            }
            return sharedInstance;
        }
    }

    private bool mSoundBgOn = true;
    private bool mSoundEffectOn = true;
    private float mMusicVolume = 1f;
    private float mSoundVolume = 1f;

    private AudioSource mBgSource;
    private Sound_List mBgSound;
    private float mBgVolume = 1f;
    /// <summary>
    /// One source per effect, so a looping effect can be stopped by its name.
    /// </summary>
    private Dictionary<Sound_List, AudioSource> mEffectSources = new Dictionary<Sound_List, AudioSource>();
    private Dictionary<Sound_List, float> mEffectVolumes = new Dictionary<Sound_List, float>();
    private Dictionary<Sound_List, AudioClip> mClips = new Dictionary<Sound_List, AudioClip>();

    void Awake()
    {
        sharedInstance = this;
        // A first start has no saved switch, so both are on.
        mSoundBgOn = PlayerPrefs.GetInt(g_SoundBgStateKey, 1) == 1;
        mSoundEffectOn = PlayerPrefs.GetInt(g_SoundEffectStateKey, 1) == 1;
        LoadConfigMgr.Instance.LoadSoundConfigData();
    }

    public float MusicVolume
    {
        get { return mMusicVolume; }
        set
        {
            mMusicVolume = value;
            if (mBgSource != null)
            {
                mBgSource.volume = mBgVolume * mMusicVolume;
            }
        }
    }

    public float SoundVolume
    {
        get { return mSoundVolume; }
        set
        {
            mSoundVolume = value;
            foreach (KeyValuePair<Sound_List, AudioSource> item in mEffectSources)
            {
                item.Value.volume = mEffectVolumes[item.Key] * mSoundVolume;
            }
        }
    }

    /// <summary>
    /// Loops when the caller asks for it or the config row is a looping one. bStopOthers stops the
    /// other effects first (a character's voice cuts the previous one). pitch is not applied:
    /// the engine's AudioSource here has none.
    /// </summary>
    public void PlaySound(Sound_List sound, bool loop = false, float volume = 1f, float pitch = 1f, bool bStopOthers = false)
    {
        if (!mSoundEffectOn)
        {
            return;
        }
        SoundConfigData config = GetConfig(sound);
        AudioClip clip = GetClip(sound, config);
        if (clip == null)
        {
            return;
        }

        if (bStopOthers)
        {
            foreach (KeyValuePair<Sound_List, AudioSource> item in mEffectSources)
            {
                if (item.Key != sound)
                {
                    item.Value.Stop();
                }
            }
        }

        AudioSource source = null;
        if (!mEffectSources.TryGetValue(sound, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            mEffectSources.Add(sound, source);
        }
        mEffectVolumes[sound] = volume;
        source.clip = clip;
        source.loop = loop || config.bIsLoop;
        source.volume = volume * mSoundVolume;
        source.Play();
    }

    /// <summary>
    /// Switches the music to this sound; the same music already playing only takes the new
    /// volume. With the music switched off the track is kept for SoundBgOn.
    /// </summary>
    public void PlayBackgroundMusic(Sound_List sound, float volume, float pitch = 1f)
    {
        SoundConfigData config = GetConfig(sound);
        AudioClip clip = GetClip(sound, config);
        if (clip == null)
        {
            return;
        }

        if (mBgSource == null)
        {
            mBgSource = gameObject.AddComponent<AudioSource>();
        }
        mBgVolume = volume;
        mBgSource.volume = mBgVolume * mMusicVolume;
        mBgSource.loop = true;
        if (mBgSource.clip == clip && mBgSound == sound && mBgSource.isPlaying)
        {
            return;
        }
        mBgSound = sound;
        mBgSource.clip = clip;
        if (mSoundBgOn)
        {
            mBgSource.Play();
        }
        else
        {
            mBgSource.Stop();
        }
    }

    public void StopGameEffectsMusic(Sound_List sound)
    {
        AudioSource source = null;
        if (mEffectSources.TryGetValue(sound, out source))
        {
            source.Stop();
        }
    }

    /// <summary>
    /// On pause: stops the effects still sounding (loops such as the boost); the music goes on.
    /// </summary>
    public void PauseAudio()
    {
        foreach (AudioSource source in mEffectSources.Values)
        {
            source.Stop();
        }
    }

    public bool GetSoundBgState()
    {
        return mSoundBgOn;
    }

    public bool GetSoundEffectState()
    {
        return mSoundEffectOn;
    }

    public void SoundBgOn()
    {
        mSoundBgOn = true;
        SaveState(g_SoundBgStateKey, true);
        if (mBgSource != null && mBgSource.clip != null)
        {
            mBgSource.Play();
        }
    }

    public void SoundBgOff()
    {
        mSoundBgOn = false;
        SaveState(g_SoundBgStateKey, false);
        if (mBgSource != null)
        {
            mBgSource.Stop();
        }
    }

    public void SoundEffectOn()
    {
        mSoundEffectOn = true;
        SaveState(g_SoundEffectStateKey, true);
    }

    public void SoundEffectOff()
    {
        mSoundEffectOn = false;
        SaveState(g_SoundEffectStateKey, false);
        PauseAudio();
    }

    private void SaveState(string key, bool isOn)
    {
        PlayerPrefs.SetInt(key, isOn ? 1 : 0);
        PlayerPrefs.Save();
    }

    private SoundConfigData GetConfig(Sound_List sound)
    {
        SoundConfigData config = null;
        if (!LoadConfigMgr.Instance.mDicSoundConfigData.TryGetValue((int)sound, out config))
        {
            Debug.LogError("not find sound id = " + (int)sound);
        }
        return config;
    }

    /// <summary>
    /// Loads each clip once from the path of its config row.
    /// </summary>
    private AudioClip GetClip(Sound_List sound, SoundConfigData config)
    {
        if (config == null)
        {
            return null;
        }
        AudioClip clip = null;
        if (!mClips.TryGetValue(sound, out clip) || clip == null)
        {
            clip = Resources.Load(config.strSoundPath, typeof(AudioClip)) as AudioClip;
            if (clip == null)
            {
                Debug.LogError("not find sound clip = " + config.strSoundPath);
                return null;
            }
            mClips[sound] = clip;
        }
        return clip;
    }
}
