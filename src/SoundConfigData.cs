/// <summary>
/// One sound entry with path, type and loop flag; the type values start at 1.
/// </summary>
public class SoundConfigData
{
	public enum SOUND_TYPE
	{
		BACKGROUND_MUSIC = 1,
		GAME_EFFECT = 2,
		SOUND_TYPE_MAX = 3,
	}
	
	public int nSoundID;
	public string strSoundPath;
	public SOUND_TYPE eSoundType;
	public bool bIsLoop;
}
