/*
 * Field bag for one achievement: its text, required count, type, prerequisite ID, scores and
 * display data.
 */
using UnityEngine;

public class AchievementConfigData
{
	public int nAchieveID;
	public string strDes;
	public int nTimes;
	public int nAchieveType;
	public int nAddUpNext;
	public int nFrontAchieveID;
	public int nScore;
	public int nShareScore;
	public string title;
	public string icon;
	public string evaluate;
	public int nQuality;
	public int nAffiliationState;
}
