/*
 * Holds a level ID with the item ID and quantity arrays consumed by one-key and normal completion.
 */
using UnityEngine;

public class LevelConsumeData
{
	public int LevelId;
	public int[] OneKeyCompConsumePelrimex; 			// 一键通关消耗ID
	public int[] OneKeyCompConsumeNumbers;		// 一键通关消耗数量
	
	public int[] NormalCompConsumePelrimex;			// 正常通关消耗ID
	public int[] NormalCompConsumeNumbers;		// 正常通关消耗数量
}
