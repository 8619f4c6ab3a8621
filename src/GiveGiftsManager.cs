/*
 * Reports a given gift to the server: UpLoadGiftData posts the device id, version, channel,
 * platform id and gift id to the giveGifts endpoint under SERVER_URL, passing no callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class GiveGiftsManager
{
	public GiveGiftsManager()
	{
			
	}
	
	
	private static string PushGift_Url = GlobalConfig.SERVER_URL + "activity/giveGifts";	
	
	/// <summary>
	/// 上传赠送礼物
	/// </summary>
	public static void UpLoadGiftData( int giftId )
	{
		Hashtable arguments = new Hashtable();
		arguments.Add("uid", SystemInfo.deviceUniqueIdentifier);
		arguments.Add("version", GlobalConfig.GetVersion());
		arguments.Add("channel_id", SkyNet.getChannelId());
		arguments.Add("plat_id", GlobalConfig.PlatformID);
		arguments.Add("prize_id", giftId);		
		LoadingNetDataMgr.shareInstance().PostMessage(PushGift_Url, null, arguments);
	}
		
}
