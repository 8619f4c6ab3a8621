/// <summary>
/// Names the animation clip of a character pose: the AnimType name without its leading k, with
/// "_2" for the two-weapon stance (kMyRun gives "MyRun", or "MyRun_2" with two weapons).
/// </summary>
public class StringAnimation
{
    static StringAnimation instance = null;

    public static StringAnimation sharedInstance
    {
        get
        {
            if (null == instance)
            {
                instance = new StringAnimation();
            }
            return instance;
        }
    }

    public string GetAnimationName(GamePlayer.AnimType animType, GamePlayer.eWeaponType weaponType)
    {
        string name = animType.ToString().Substring(1);
        if (weaponType == GamePlayer.eWeaponType.eWeaponType_Doubel)
        {
            name += "_2";
        }
        return name;
    }
}
