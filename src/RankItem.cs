/*
 * Fills one leaderboard row from a ranking record: score, nickname, rank number or a medal icon
 * for ranks one to three, an avatar sprite, and a different background when the record's udid
 * matches this device.
 */
using UnityEngine;

public class RankItem : MonoBehaviour {
	public UISprite RankLogo;
	public UILabel Ranking;
	public UILabel PlayerNickname;
	public UILabel Score;
	public UISprite HeadPortrait;
	public UISprite BG;

	public bool IsPlayer;
	
	public void RankItemDataUpdate(RankingInfoData data)
	{
		BG.spriteName = "di1";
		Score.text = data.score.ToString();
		PlayerNickname.text = data.nickname;
		// The logo is hidden and the number shown first, so updating the row again with a rank
		// above three doesn't keep an earlier medal; ranks 1 to 3 then clear the number and show
		// the icon.
		RankLogo.gameObject.SetActive(false);
		Ranking.text = data.rank.ToString();
		switch (data.rank) 
		{
		case 1:
			RankLogo.spriteName = "rank1";
			RankLogo.gameObject.SetActive(true);
			Ranking.text = "";
			break;
		case 2:
			RankLogo.spriteName = "rank2";
			RankLogo.gameObject.SetActive(true);
			Ranking.text = "";
			break;
		case 3:
			RankLogo.spriteName = "rank3";
			RankLogo.gameObject.SetActive(true);
			Ranking.text = "";
			break;
		default:
			break;
		}
		
		// Avatar values other than 1 or 2 leave the portrait sprite unchanged.
		if(data.avatar == 1)
		{
			HeadPortrait.spriteName = "miniHeadPortrait0";
		}
		else if(data.avatar == 2)
		{
			HeadPortrait.spriteName = "miniHeadPortrait1";
		}
		
		if(data.udid.Equals(SystemInfo.deviceUniqueIdentifier))
		{
			BG.spriteName = "di2";
		}
	}
}
