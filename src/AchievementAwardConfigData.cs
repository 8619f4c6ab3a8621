/*
 * Holds one achievement prize row whose unlock score and award ID live in DataLock, not in fields.
 * Each key is a property prefix plus nAchieveAwardID, so that ID must be set before either
 * property is used.
 */
using UnityEngine;

public class AchievementAwardConfigData
{
	public int nAchieveAwardID;	// 成就大奖ID
	

	public int nAchieveScore {
		get 
		{
			int playerData = DataLock.Instance.getSimpleData ("AchievementAwardConfigData_nAchieveScore" + nAchieveAwardID.ToString ());
			// A stored value of 999999999 or more reads back as 0, so 1000000000 reads 0.
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set 
		{
			DataLock.Instance.setSimpleData ("AchievementAwardConfigData_nAchieveScore" + nAchieveAwardID.ToString (), value); 
		}	
	}	// 解锁条件
	public int nAwardID { 
		get 
		{
			int playerData = DataLock.Instance.getSimpleData ("AchievementAwardConfigData_nAwardID" + nAchieveAwardID.ToString ());
			playerData = playerData >= 999999999 ? 0 : playerData;
			return playerData;
		} 
		set 
		{
			DataLock.Instance.setSimpleData ("AchievementAwardConfigData_nAwardID" + nAchieveAwardID.ToString (), value); 
		}	
	}
}
