/*
 * Fills one PVP match-result row from a PvpResultData. Reset shows a new-dot the first time an
 * entry is displayed, marking the entry as shown and saving PVPLocalData. It then writes both
 * players' names, icons and scores and picks the win-state sprites by status. HasWinTips reports
 * whether the reward block is active, and PkList uses it for row spacing.
 */
using UnityEngine;

public class PkListItem : MonoBehaviour
{

    #region Window Reference

    [SerializeField]
    private UISprite enemyIcon;

    [SerializeField]
    private UILabel enemyName;

    [SerializeField]
    private UILabel enemyScore;

    [SerializeField]
    private UISprite enemyWinState;

    [SerializeField]
    private UISprite myIcon;

    [SerializeField]
    private UILabel myName;

    [SerializeField]
    private UILabel myScore;

    [SerializeField]
    private UISprite myWinState;

    [SerializeField]
    private GameObject winContainer;

    [SerializeField]
    private UISprite winGoldIcon;

    [SerializeField]
    private UILabel winGoldNum;

    [SerializeField]
    private UILabel winCreditsNum;

    [SerializeField]
    private GameObject NewDot;

    #endregion

    public bool HasWinTips()
    {
        return winContainer.gameObject.activeInHierarchy;
    }


    public void Reset(PvpResultData data)
    {
        // Status 4 entries never show the dot. For any other status, bShowed is set and saved at
        // once, so the next Reset of the same entry hides the dot.
        if (!data.bShowed && data.status != 4)
        {
            data.bShowed = true;
            ISingleton<PVPLocalData>.Instance.Serialize();
            NGUITools.SetActive(NewDot, true);
        }
        else
        {
            NGUITools.SetActive(NewDot, false);
        }

        enemyName.text = data.enemy_name;

        enemyIcon.spriteName = SetNamePage.GetSpriteNameByIconId(data.enemy_icon);

        // A negative score is shown as the forfeit text instead of a number.
        myScore.text = data.score < 0 ? "弃权" : "分数:" + data.score.ToString();

        myName.text = ISingleton<PVPLocalData>.Instance.AccountData.nickname;

        myIcon.spriteName = SetNamePage.GetSpriteNameByIconId( ISingleton<PVPLocalData>.Instance.AccountData.icon);
        
        // The reward block is hidden first and only status 0 shows it again. HasWinTips can
        // therefore be true only for wins, and only while the row's parents are active, because it
        // checks activeInHierarchy.
        NGUITools.SetActive(winContainer, false);

        switch (data.status)
        {
            
            //赢
            case 0:
                myWinState.spriteName = "Win";
                enemyWinState.spriteName = "failure";
                enemyScore.text = "分数:" + data.enemy_score.ToString();
                NGUITools.SetActive(winContainer, true);
                PVPSceneConfigData info = null;
                // Reward figures come from the scene config keyed by zone. If the zone is missing,
                // the block stays visible with the template's text and icon. A config type of 1
                // selects icon 1001; any other type selects 1002.
                if (LoadConfigMgr.Instance.mPVPSceneConfigData.TryGetValue((int)data.zone, out info))
                {
                    winGoldNum.text = info.reward_count.ToString();
                    winCreditsNum.text = info.reward_pointscore.ToString();
                    if (info.type == 1)
                    {
                        winGoldIcon.spriteName = "1001";
                    }
                    else
                    {
                        winGoldIcon.spriteName = "1002";
                    }
                }
                break;
            //输 && 逃跑失败
            case 1:
            case 4:
                myWinState.spriteName = "failure";
                enemyWinState.spriteName = "Win";
                enemyScore.text = "分数:" + data.enemy_score.ToString();
                break;
            //平局
            case 2:
                myWinState.spriteName = "draw";
                enemyWinState.spriteName = "draw";
                enemyScore.text = "分数:" + data.enemy_score.ToString();
                break;
            //撤退
            case 3:
                // Status 3 clears both state sprites and shows the opponent as still running
                // instead of a score. Status values outside 0 to 4 leave the state sprites and
                // enemy score as the template set them.
                myWinState.spriteName = string.Empty;
                enemyWinState.spriteName = string.Empty;
                enemyScore.text = "仍在努力奔跑中...";
                break;
        }
    }
}
