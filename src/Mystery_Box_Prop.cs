/*
 * Mystery box definition: a box type, item arrays with counts, types, models and info text, and a
 * list of start-end ranges.
 */
using System.Collections.Generic;
public class Mystery_Box_Prop
{
	public enum MYSTERY_BOX_TYPE
	{
		cached_normal_box = 0,
		bought_box = 1,
		cached_noraml_fuben = 2,
	}
	
	public class RANGE_NUM
	{
		public int startNum;
		public int endNum;
	}
	
	public MYSTERY_BOX_TYPE type;
	public int[] items;
	public int[] nums;
	public List<RANGE_NUM> props;
	public string[] models;
	public string[] infos;
	public int[] itemTypes;
}
