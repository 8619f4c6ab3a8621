/// <summary>
/// Name, probability and percentage for one prop effect ID.
/// </summary>
public class PropEffectsConfigData
{
	public int nEffectsID;
	public string strEffectsName;
	public int nProbability;
	public int nPercentage;
}
