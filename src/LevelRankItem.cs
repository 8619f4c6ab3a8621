/*
 * Displays one leaderboard row: rank, name and score labels, with the background sprite shown only
 * for the player's own row.
 */
using UnityEngine;

public class LevelRankItem : MonoBehaviour
{
    public UILabel RankLabel;
    public UILabel NameLabel;
    public UILabel ScroreLabel;
    public UISprite HeadPicSpr;
    public UISprite BgSpr;

    public void SetupItem(string rank,string name, string sprName, string score,bool IsMySelf)
    {
        RankLabel.text = rank;
        NameLabel.text = name;
        ScroreLabel.text = score;
        BgSpr.gameObject.SetActive(IsMySelf);
    }
}
