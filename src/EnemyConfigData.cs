/*
 * Config rows for enemies. They hold base values, growth rates and caps for HP and attack
 * interval, plus drop tables triggered at HP percentages or on death.
 */
using UnityEngine;

public class ConfigDropItem
{
	public int itemID;
	public int itemNum;
	public int minDropRange;
	public int maxDropRange;
	public bool isRange = false;
}

public class EnemyDropData
{
	public int  nEnemyID;
	public int  nTriggerHpNum;
	public int[] nTriggerHpPrecents;
	/// <summary>
	/// The item-count fields are separate from the array lengths, and nothing in these classes
	/// keeps them equal.
	/// </summary>
	public int nHpDropItemNum;
	public ConfigDropItem[] nHpPrecentDropItem;
	public int nDeathDropItemNum;
	public ConfigDropItem[] nDeathDropItem;
}

public class EnemyConfigData
{
	public int nEnemyID;
	public string strEnemyName;
	public int nEnemyType;
	public int nEnemyHp;
	public int nEnemyHpAddRate;
	public int nEnemyMaxHp;
	public int nEnemyAttkInterval;
	public int nEnemyAttkIntervalAddRate;
	public int nEnemyMaxAttkInterval;
	public int nEnemyAttkTimes;
	public int nEnemyAttkHurt;
	public int nAttkWaitTime;
}
