/*
 * Plain data pairing a reward item type with its count.
 */
using UnityEngine;
public class GetThingInfoData
{
	public GetThingsItemType type;
	public int count;
}
