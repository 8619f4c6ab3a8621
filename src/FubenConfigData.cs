/// <summary>
/// Config row for one dungeon level. The scalar settings (path count, open condition, type, award
/// IDs, rotation angle, QTE count) are not fields but DataLock entries. Each key is a property
/// prefix plus nLevelID, so nLevelID must be set before any of them is touched. The arrays, bIsOpen
/// and nLevelLength are ordinary fields.
/// </summary>
public class FubenConfigData
{
	public int nLevelID;
	public string strFbName;

	public int nFbPathNum { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_nFbPathNum" + nLevelID.ToString ());
			// For nLevelID 7 the key is FubenConfigData_nFbPathNum7. A stored value of 999999999
			// or more reads back as 0, the same cap that every int property here applies.
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			// Changing nLevelID after writing makes every DataLock property read a different key,
			// so earlier values are no longer visible through this object.
			DataLock.Instance.setSimpleData ("FubenConfigData_nFbPathNum" + nLevelID.ToString (), value); 
		}   

	}        // 配置生成路段数量
	/// <summary>
	/// Ordinary array, not stored through DataLock; it is null until assigned.
	/// </summary>
	public int[] nFbPathTypes;

	public int nFbOpenConditionID { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_nFbOpenConditionID" + nLevelID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("FubenConfigData_nFbOpenConditionID" + nLevelID.ToString (), value); 
		}   
	}   // 开启条件
	public bool bIsOpen;                        	// 是否开启

	public int nFbType { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_nFbType" + nLevelID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("FubenConfigData_nFbType" + nLevelID.ToString (), value); 
		}   
	}      // 类型
	public int[] OneKeyCompConsumePelrimex; 			// 一键通关消耗ID
	public int[] OneKeyCompConsumeNumbers;		// 一键通关消耗数量

	public int[] NormalCompConsumePelrimex;			// 正常通关消耗ID
	public int[] NormalCompConsumeNumbers;		// 正常通关消耗数量

	public int nFristPassAwardID { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_nFristPassAwardID" + nLevelID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("FubenConfigData_nFristPassAwardID" + nLevelID.ToString (), value); 
		}               // 首次通关奖励ID

	}
	/// <summary>
	/// The three pass-award properties use separate keys ending in 3, 2 or 1 before the level ID.
	/// For example, nPassAwardID1 on level 12 reads FubenConfigData_nPassAwardID112.
	/// </summary>
	public int nPassAwardID3 { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_nPassAwardID3" + nLevelID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("FubenConfigData_nPassAwardID3" + nLevelID.ToString (), value); 
		}   
	}             // 前往第三通关奖励ID
	public int nPassAwardID2 { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_nPassAwardID2" + nLevelID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("FubenConfigData_nPassAwardID2" + nLevelID.ToString (), value); 
		}   
	}             // 前往第二通关奖励ID
	public int nPassAwardID1 { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_nPassAwardID1" + nLevelID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("FubenConfigData_nPassAwardID1" + nLevelID.ToString (), value); 
		} 
	}              // 前往第一通关奖励ID    

	public float fLevelRotateAngle { 
		get {
			// The float is returned as stored, with none of the 999999999 capping that the int
			// properties apply.
			return DataLock.Instance.getSimpleFloatData ("FubenConfigData_fLevelRotateAngle" + nLevelID.ToString ());
		} 
		set {
			DataLock.Instance.setSimpleFloatData ("FubenConfigData_fLevelRotateAngle" + nLevelID.ToString (), value); 
		} 
	}   	// 路径旋转角度

	public int qteCount { 
		get {
			int playerData = DataLock.Instance.getSimpleData ("FubenConfigData_qteCount" + nLevelID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set {
			DataLock.Instance.setSimpleData ("FubenConfigData_qteCount" + nLevelID.ToString (), value); 
		} 
	}   		  // 关卡QTE可触发个数

	/// <summary>
	/// These arrays are ordinary fields, and nothing in this class ties their lengths together.
	/// </summary>
	public int[] minDistance;											
	public int[] maxDistance;
	
	public int[] speeds;
	public int[] obstacleHurts;
	public int[] scoreRatios;

	public bool[] bEnd;

	public int nLevelLength;
}
