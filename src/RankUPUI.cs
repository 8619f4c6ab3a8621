/*
 * Rank-up display. UpdateRankUPPanel only hides the panel, so its arguments are not stored. The
 * other members build the rank text and animate the rank number with iTween. iTween calls onUpdate
 * each frame and onAnimComplete at the end, by name, on this object.
 */
using UnityEngine;

public class RankUPUI : MonoBehaviour {

    const float totalAnimTime = 1.0f;
    public UISprite AmazingSpr;     //天天向上
    public UISprite Wspr;           //W 
    public UISprite RankAtrWord;    //排名特效
    public UILabel RankAndPercentLab;//玩家排名和 超越其他玩家
    public UILabel CurRankLab;       //当前排名
    public UILabel UPRankLab;        //上升排名

    public GameObject upRoot;         //上升时显示的内容

    private float thisPercent;
    private int StartCurRank;
    private int curRank;
    private int curUPrank;
    /// <param name="curRank">当前排名</param>
    /// <param name="upRank">排名上升的数值</param>
    /// <param name="percent">超越玩家的总数</param>
    public void UpdateRankUPPanel(int curRank, int upRank, float percent) {
        this.gameObject.SetActive(false);   //暂时不显示这些纯属娱乐性的新华奖

    }

    string normalDescString {
        get {
            // thisPercent is a fraction, so 0.12345 shows as 12.345. [FEEF00]...[-] is NGUI colour
            // markup.
            double per = System.Math.Round(thisPercent * 100,3);
            return "超过全国 [FEEF00]" + per + "[-]%的玩家";   
        }
       
    }

    string rankUPDescString {
        get {
            double per = System.Math.Round(thisPercent * 100, 3);
            return "当前排名 [FEEF00]" + curRank + "[-] 名, 超过全国 [FEEF00]" + per + "%[-]的玩家"; 
        }
    }

    void tweenNumber(int cur, int des) {
        iTween.ValueTo(this.gameObject, 
            iTween.Hash(
                "from", cur,  "to", des, 
                "onupdate", "onUpdate", "oncomplete", "onAnimComplete", 
                "time", totalAnimTime)
             );
    }

    void onUpdate(float step) {
        curRank = (int)step;
        // Places climbed so far: StartCurRank minus the rank being tweened.
        curUPrank = StartCurRank - curRank;
        upDataRankLabel();
    }
    void onAnimComplete() {
        doShakeAnim();
    }

    void upDataRankLabel() {
        RankAndPercentLab.text = rankUPDescString;
        UPRankLab.text = curUPrank.ToString();
    }

    void resetAnimSet() {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The current-rank label shows when the rank-up widgets are hidden, and the reverse. W shows
    /// only when asked.
    /// </summary>
    void updateWidgetState(bool isRankUP, bool isShowW = false) {
        CurRankLab.gameObject.SetActive(!isRankUP);
        AmazingSpr.gameObject.SetActive(isRankUP);
        RankAtrWord.gameObject.SetActive(isRankUP);
        UPRankLab.gameObject.SetActive(isRankUP);
        Wspr.gameObject.SetActive(isShowW);
        
    }

    void doShakeAnim() {
        TweenScale tween = upRoot.GetComponent<TweenScale>();
        if (tween != null) {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

}
