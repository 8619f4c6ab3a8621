// -------------------------------------------
// 轮盘 实物提示
//--------------------------------------------

using UnityEngine;

/// <summary>
/// Not-enough-items tip that shows the player's award count against the cost and offers a jump to
/// the entity lottery.
/// </summary>
public class PELRIMEXEntityTipUI : MonoBehaviour
{
    public GameObject mCloseBtn;
    public GameObject mGotoBtn;

    public UILabel mEntityAwardLabel;

    void Start()
    {
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
        UIEventListener.Get(mGotoBtn).onClick += OnGotoBtn;
    }

    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    void OnGotoBtn(GameObject go)
    {
        LotteryMgr.Instance.OpenEntityLottery(ActionOpen);
    }

    /// <summary>
    /// Result callback from the lottery: on success the achievement screen and both level result
    /// screens close; the tip closes either way.
    /// </summary>
    void ActionOpen(bool isSuccess)
    {
        if(isSuccess)
        {
            PELRIMEXGameOverAchievementUIMgr.Instance.Close();
            LevelResultUIMgr.Instance.CloseLevelResultUI();
            LevelResultUIMgr.Instance.CloseEnLessResultUI();
        }

        Close();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        UpdateLabel();
    }



    void Close()
    {
        gameObject.SetActive(false);
    }

    void UpdateLabel()
    {
        LotteryVo vo = LotteryMgr.g_lotteryVo;
        LotteryButton button = null;

        // The cost comes from the second button4 entry when its times is 1, otherwise from the
        // first. Example: awardCount 3 and cost_count 10 give "3/10"; a null player counts as 0.
        if(vo.button4[1].times == 1)
        {
            button = vo.button4[1];
        }
        else
        {
            button = vo.button4[0];
        }
        
        int need = button.cost_count;

        PlayerStats player = GameProfile.SharedInstance.Player;
        int has = player != null? player.awardCount : 0;
        
        mEntityAwardLabel.text = "" + has +"/"+ need;
    }
}
