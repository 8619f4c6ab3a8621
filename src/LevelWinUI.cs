/*
 * Plays the level-won sequence: the score counts up, the remaining HP turns into bonus score, the
 * result is recorded, then the stars pop in and the reward panel opens. Update runs a step
 * counter: 1 rolls the score, wait() passes through 2 at once, 3 rolls the HP bonus and 4 records
 * the result. Steps 0 and 5 do nothing. OpenLevelWinUI resets the state and starts step 1 only
 * when the level has config data.
 */
using UnityEngine;
using System.Collections;

public class LevelWinUI : MonoBehaviour {

	public UILabel scoreLabel;
	public UISprite[] stars;
    public GameObject hp2ScoreEffect;

	private int toatalScore;
	private int scoreCountdown;
    private int nScoreAddNum = 0;
	private int hpCountdown;
    private int hpScore;
    private int hpAddNum;
	private int step = 0;
	private int nLevelId;
	private bool bIsFirstPass;
	
	void Update(){
		switch(step)
		{
		case 1:
                scoreCountdown += nScoreAddNum;
			// The check uses >, so the count overshoots once before clamping. Example: a total of
			// 100 adds 25 per frame and shows 25, 50, 75, 100, then clamps on the fifth frame and
			// moves on.
			if(scoreCountdown >toatalScore){
				scoreCountdown=toatalScore;
                step++;
				// wait() increments step before its first yield, so step is already 3 by the end
				// of this frame. The HP roll starts next frame while the effect still plays.
				StartCoroutine(wait());
                NGUITools.SetActive(hp2ScoreEffect, true);
                TweenTransform tween = hp2ScoreEffect.GetComponent<TweenTransform>();
                tween.ResetToBeginning();
                tween.PlayForward();
                
			}
			scoreLabel.text=scoreCountdown.ToString();
			break;
		case 3:
                // Advances by nScoreAddNum, the same step as the score roll. It also lowers
                // PlayerCurrentBlood by that amount each frame, stopping at 0.
                hpCountdown += nScoreAddNum;
			if(hpCountdown > hpScore){
				hpCountdown=hpScore;
                // The final score is written once, when the HP roll finishes.
                GamePlayer.SharedInstance.Score = toatalScore + hpCountdown;
                AudioManager.SharedInstance.StopGameEffectsMusic(AudioManager.Sound_List.RollScoreA);
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.RollScoreEnd);   
                step ++;
			}
			//扣除血量
                int nCurrHp = GamePlayer.SharedInstance.PlayerCurrentBlood - nScoreAddNum;
                if (nCurrHp < 0)
                {
                    nCurrHp = 0 ;
                }
			GamePlayer.SharedInstance.PlayerCurrentBlood = nCurrHp;
			HeadControl.Instance.UpdataHeadControl();
			scoreLabel.text =(toatalScore+ hpCountdown).ToString();
			break;
		case 4:
			GameLevelMgr.SharedInstance.CalcLevelResult(bIsFirstPass);
			GameProfile.SharedInstance.Player.UpdateRunResult(toatalScore+ hpCountdown);
			ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_LevelHpScore, hpCountdown);
			StartCoroutine(showStar());
			step ++;
			break;
			
		}
	}
	/// <summary>
	/// After one second it hides the effect and moves it back to its tween's start position for the
	/// next opening.
	/// </summary>
	private IEnumerator wait()
	{
        step++;
		yield return new WaitForSeconds(1.0f);
        NGUITools.SetActive(hp2ScoreEffect,false);
        TweenTransform tween = hp2ScoreEffect.GetComponent<TweenTransform>();
        hp2ScoreEffect.transform.localPosition = tween.from.localPosition;
	}
	
	public void OpenLevelWinUI(int nLevelId, bool bIsFirstPass)
	{
		gameObject.SetActive(true);
		NGUITools.SetActive(stars[0].gameObject, false);
		NGUITools.SetActive(stars[1].gameObject, false);
		NGUITools.SetActive(stars[2].gameObject, false);
		this.nLevelId = nLevelId;
		this.bIsFirstPass = bIsFirstPass;
		step =0;
        int nScorePercent = LevelResultMainUI.AddScorePercent();
        toatalScore = LevelResultMainUI.GetTotalScore(nScorePercent);
        // Kept at least 1 so a zero total still finishes; a total of 0 adds 1 per frame.
        nScoreAddNum = Mathf.Max(1, toatalScore / 4);
        scoreCountdown = 0;

        // Each HP point is worth 10 score, e.g. 7 HP gives 70.
        hpScore = GamePlayer.SharedInstance.PlayerCurrentBlood * 10;
        hpAddNum = hpScore / 20;
        hpCountdown = 0;

		GameProfile.SharedInstance.Serialize();
		FubenConfigData Fdata = null;
		if(LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out Fdata))
        {
            if (null != Fdata)
            {
                //滚动分数特效音乐
                AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.RollScoreA, true);                 
            
                //滚动积分
                step =1;
                
            }
            else
            {
                Debug.LogError("Can not find LevelAwardConfigData ! LevelId : " + nLevelId);
            }
        }
		ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_Distance, GameController.SharedInstance.DistanceTraveled);
		ScoreVerify.Instance.AddVeriftData(eVerifyEnum.eVerifyEnum_ScoreAddition, nScorePercent);
	}

	

	/// <summary>
	/// Star counts outside 1 to 3 keep whatever sprites were set before. After 0.3 s all three
	/// stars appear with a scale tween. About 2.2 s later this panel closes, the reward panel opens
	/// and the in-game UI closes.
	/// </summary>
	private IEnumerator showStar()
	{
		int nStar = GameLevelMgr.SharedInstance.LevelStar;
		switch(nStar)
		{
		case 1:
			stars[0].spriteName = "starYellow";
			stars[1].spriteName = "starGray";
			stars[2].spriteName = "starGray";
			break;
		case 2:
			stars[0].spriteName = "starYellow";
			stars[1].spriteName = "starYellow";
			stars[2].spriteName = "starGray";
			break;
		case 3:
			stars[0].spriteName = "starYellow";
			stars[1].spriteName = "starYellow";
			stars[2].spriteName = "starYellow";
			break;
		}
		yield return new WaitForSeconds(0.3f);
		NGUITools.SetActive(stars[0].gameObject, true);
		NGUITools.SetActive(stars[1].gameObject, true);
		NGUITools.SetActive(stars[2].gameObject, true);
        TweenScale tween0 = stars[0].GetComponent<TweenScale>();
        TweenScale tween1 = stars[1].GetComponent<TweenScale>();
        TweenScale tween2 = stars[2].GetComponent<TweenScale>();
        tween0.ResetToBeginning();
        tween0.PlayForward();
        tween1.ResetToBeginning();
        tween1.PlayForward();
        tween2.ResetToBeginning();
        tween2.PlayForward();
		yield return new WaitForSeconds(2.2f);
		gameObject.SetActive(false);
        LevelResultUIMgr.Instance.OpenLevelRewardUI(nLevelId, bIsFirstPass);
        IngameUIMgr.Instance.CloseIngameMainUI();

	}
}
