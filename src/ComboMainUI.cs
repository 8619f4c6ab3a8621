/*
 * Shows a combo banner that slides from its starting position toward a fixed target, holds there,
 * then slides back, and can pop a bonus-score label that flies off to a target point.
 * UpdateComboMainUI is the entry point. It picks a display mode from the player's combo count and
 * the given string, shows the panel, starts the slide-in if it is not already running, restarts
 * the hold timer and restarts the scale pulse. Update then runs four flag-driven animations each
 * frame: slide-in, slide-out, scale pulse and score flight. Awake must run first, because it
 * records the positions and scale that the animations return to.
 */
using UnityEngine;

public class ComboMainUI : MonoBehaviour { //插页式Combo
    public UILabel ComboCountLab;//ComboX的数字（显示连击）或者额外奖励积分数
    public UILabel ComboStaticLab;//静态Lable，显示ComboX或者HPPlus等
    public UILabel ExtraScoreLab;

    public Transform mTargetPoint;    
    public Transform ParentTrans;
    public Transform ScaleRoot;

    bool bFadeIn = false;
    bool bFadeOut = false;
    bool bFlyScore = false;
    bool bShakeScore = false;
    /// <summary>
    /// Length of the whole score-flight phase. The label only moves between delayFlyTime and this
    /// time, so with the defaults it moves from 0.5 s to 1.5 s.
    /// </summary>
    float mFlyTime = 1.5f; //飞行所需时间
    float tempDuration = 0f;
    /// <summary>
    /// Serves as both the hold time counted during slide-in and the length of the slide-out.
    /// </summary>
    float mDuration = 1.5f;
    float mShakeTime = 1.5f;
    float tempFadeOutTime = 0f;
    float tempShakeTime = 0f;
    float tempFlyTime = 0f; //计数用，不能修改
    float delayFlyTime = 0.5f; //延时飞行时间
    /// <summary>
    /// Lerp is given deltaTime * 20, so at 60 fps t is about 0.33 and each frame closes a third of
    /// the remaining distance. The motion eases in and never lands exactly, which is why doFadeOut
    /// snaps to the final position.
    /// </summary>
    float mFadeFactor = 20f;
    float mShakeFactor = 8f;

Vector3 originalScoreScale = Vector3.one; //积分原始大小
    Vector3 targetPos = new Vector3(5f,292.3f,0f); //插页式combo出来后的TargetPos；
    Vector3 turnLeftOriginalPos = Vector3.zero; //插页式Combo UI的初始位置
    Vector3 originalExtraScorePos = Vector3.zero;

    void Awake() {
        originalScoreScale = ExtraScoreLab.transform.localScale;
        turnLeftOriginalPos = ParentTrans.localPosition;
        originalExtraScorePos = ExtraScoreLab.transform.localPosition;
    }
	
	public void UpdateComboMainUI( string str = ""){


		// str must not be null, because Equals is called on it. The default empty string selects
		// the plain count mode.
		if( GamePlayer.SharedInstance.ComboCount > 1 && !str.Equals(string.Empty) ){ //有连击，并且combo多于1，显示额外杀怪的积分
			
            bFlyScore = true;
            tempFlyTime = 0f;
            ExtraScoreLab.transform.localPosition = originalExtraScorePos;
            ExtraScoreLab.transform.localScale = originalScoreScale * 1.3f;
            ComboCountLab.gameObject.SetActive(false);            
            ComboStaticLab.gameObject.SetActive(true);
            ComboStaticLab.text ="[ff7d00]"+ str +"[-]";
			ExtraScoreLab.text = "" + (int)GamePlayer.SharedInstance.ExtraScore;
            ExtraScoreLab.gameObject.SetActive(true);
		}else if(GamePlayer.SharedInstance.ComboCount> 1 &&!bFlyScore){ //刷新Combo数量
			
			ComboCountLab.gameObject.SetActive(true);
			ComboStaticLab.text = "Combo x";
			ComboCountLab.text =  "" + GamePlayer.SharedInstance.ComboCount;
			ExtraScoreLab.text = "" + (int)GamePlayer.SharedInstance.ExtraScore;
			ExtraScoreLab.gameObject.SetActive(true);
		}else
			return;
		
		if(!ParentTrans.gameObject.activeSelf){ //如果物体未显示，则显示
        	ParentTrans.gameObject.SetActive(true); 
		}		
		
        // If the banner is sliding out, bFadeIn is false, so BeginFadeIn jumps it back to the
        // start and cancels the slide-out. During a slide-in, only the hold timer below is reset.
        if (!bFadeIn)
            BeginFadeIn();

        tempDuration = 0f; //如果combo次数可增加则重置显示时间        
        bShakeScore = true;
        // Resetting to 1 lets doShakeScore grow the root from 1 toward 1.3 again on every combo
        // update.
        ScaleRoot.transform.localScale = Vector3.one;
    }

    public void CloseComboUI(){        
        ParentTrans.gameObject.SetActive(false);  
    }

    void BeginFadeIn() {
        ParentTrans.localPosition = turnLeftOriginalPos; //设置初始位置
        ExtraScoreLab.transform.localPosition = originalExtraScorePos;
        ExtraScoreLab.transform.localScale = originalScoreScale;//显示积分时放大的尺寸还原
        bFadeOut = false;
        tempFadeOutTime = 0f;
        bFadeIn = true;
    }

    /// <summary>
    /// tempDuration counts the time since the last combo update. After mDuration (1.5 s) without a
    /// new update, the banner switches to sliding out.
    /// </summary>
    void doFadeIn() {
        tempDuration += Time.deltaTime;
        ParentTrans.localPosition = Vector3.Lerp(ParentTrans.localPosition,targetPos,Time.deltaTime * mFadeFactor);

        if (tempDuration >= mDuration) {
            tempDuration = 0f;
            bFadeIn = false;
            bFadeOut = true;
        }
    }

    void doFadeOut() {        
        tempFadeOutTime += Time.deltaTime;
        ParentTrans.localPosition = Vector3.Lerp(ParentTrans.localPosition, turnLeftOriginalPos,Time.deltaTime * mFadeFactor);

        if (tempFadeOutTime >= mDuration) {
            ParentTrans.localPosition = turnLeftOriginalPos;
            tempFadeOutTime = 0f;
            ParentTrans.gameObject.SetActive(false); //combo显示结束，关闭显示            
            bFadeOut = false;
        }
    }

    /// <summary>
    /// The root stays at whatever scale it reached, up to 1.3, until the next UpdateComboMainUI
    /// sets it back to 1.
    /// </summary>
    void doShakeScore() {
        tempShakeTime += Time.deltaTime;
        ScaleRoot.localScale = Vector3.Lerp(ScaleRoot.localScale, Vector3.one * 1.3f, Time.deltaTime * mShakeFactor);
        if (tempShakeTime >= mShakeTime) {
            tempShakeTime = 0f;
            bShakeScore = false;
        }
    }

    /// <summary>
    /// For the first 0.5 s the enlarged label stays in place. From 0.5 s to 1.5 s it eases in world
    /// space toward mTargetPoint and shrinks toward 0.8 of its original scale. At 1.5 s it is
    /// hidden and the player's score is pushed to the score display.
    /// </summary>
    void doFlyScore() {
        tempFlyTime += Time.deltaTime;

        if (tempFlyTime >= mFlyTime) {
            bFlyScore = false;
            tempFlyTime = 0f;
            ExtraScoreLab.gameObject.SetActive(false);
            IngameUIMgr.Instance.SetScore(GamePlayer.SharedInstance.Score);
        } else if (tempFlyTime >= delayFlyTime) {
            ExtraScoreLab.transform.position = Vector3.Lerp(ExtraScoreLab.transform.position, mTargetPoint.position, Time.deltaTime * 5);
            ExtraScoreLab.transform.localScale = Vector3.Lerp(ExtraScoreLab.transform.localScale, originalScoreScale * 0.8f, Time.deltaTime * 5);
        }
    }

    void Update() {
        if (bFadeIn) {
            doFadeIn();
        }
        // The slide-out waits until any flying score has finished, so the label is not carried
        // away with the panel.
        if (bFadeIn == false && bFadeOut && !bFlyScore) {
            doFadeOut();
        }
        if (bShakeScore) {
            doShakeScore();
        }
        if (bFlyScore) {
            doFlyScore();
        }
    }
}
