/// <summary>
/// Starting weapon config: unlock settings and cost arrays, max level, initial attack speed,
/// damage, score bonus, type and load path.
/// </summary>
public class WeaponInitData
{
	public int nWeapId;
	public string strWeaponName;
	public int nUnLock;
	public int nUnLockCostTypeNum;
	public int[] nUnLockType;
	public int[] nUnLockCost;
	public int nMaxLeve;
	public int nInitAttkSpeed;
	public int nInitAttkHurt;
	public int nInitScoreAdd;
	public int nWeapType;
	public int nPropertyNum;
	public string strLoadPath;
}
