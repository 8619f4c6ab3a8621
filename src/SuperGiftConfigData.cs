/*
 * Gift pack config row with tier, display, price and carousel timing data; using System supplies
 * the DateTime start time.
 */
using System;

public class SuperGiftConfigData
{
	public enum SUPER_GIFT_TYPE
	{
		NORMAL_GIFT = 0, // 普通礼包
		MIDDLE_GIFT = 1,
		SUPER_GIFT = 2,	// 超级礼包
		
	}
	
	public int SuperGiftId;
	public string titleSpriteName;
	public int order;
	public int nAwardID;
	public int price;
	public int limit_time;
	public bool mIsShow;
	public string shopGiftName;
	public bool mIsCarousel;
	public DateTime mCarouselStartTime; 
	public int mCarouselLastTime;	//轮播持续时间
	public int mIconLastTime; 		//炫耀icon持续时间
	public bool mIsShowEffect;
	public int mDiamondPrice;
}
