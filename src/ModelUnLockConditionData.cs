/// <summary>
/// Unlock condition text and score for one model ID.
/// </summary>
public class ModelUnLockConditionData
{
	public int nModelID;
	public string strModelLockCondition;
	public int nScore;
}
