/*
 * Fills one ranking row from a PvpRankData entry. The background sprite marks the player's own
 * row. Ranks 1 to 3 show a medal sprite named No1 to No3, other ranks up to 100 show the number as
 * text, and larger ranks show neither widget.
 */
using UnityEngine;

public class PKRankItem : MonoBehaviour {
	
	public UISprite rankIcom;
	
	public UILabel rankLabel;
	
	public UISprite face;
	
	public UILabel playerName;
	
	public UILabel score;
	
	public UISprite background;
	
	public void Reset(PvpRankData data, bool isSelf)
	{
		if (isSelf)
		{
			background.spriteName = "ItemBg2";
		}
		else
		{
			background.spriteName = "ItemBg";
		}
		if (data.rank == 1 || data.rank == 2 || data.rank == 3)
		{
			rankIcom.spriteName = "No" + data.rank;
			NGUITools.SetActive (rankLabel.gameObject,false);
		}
		else if (data.rank <= 100)
		{
			rankLabel.text = data.rank.ToString ();
			NGUITools.SetActive (rankIcom.gameObject,false);
		}
		else
		{
			NGUITools.SetActive (rankLabel.gameObject,false);
			NGUITools.SetActive (rankIcom.gameObject,false);
		}
		face.spriteName = SetNamePage.GetSpriteNameByIconId(data.icon);
		
		playerName.text = data.name;
		
		score.text = data.credits.ToString ();
	}
}
