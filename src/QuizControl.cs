/*
 * Runs a quiz pop-up. setQuizPopup picks a random quiz config, shows its text and the answer
 * object encased in ice, and plays a sound. animateIceBroken starts a chain of NGUI tweens that
 * each name the next method by string: the ice falls with a bounce, IceDisappear fades the ice
 * sprite out, and FinishPosition swaps in the pop-up answer object and fires
 * doSomethingAfterIceBroken. showQuizCorrect and showQuizWrong are coroutines that flash a result
 * for showQuizResultTime seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class QuizControl : MonoBehaviour {

	public delegate void DoSomethingAfterIceBroken();
	/// <summary>
	/// Optional callback run once the ice has fallen and faded; when it is null, nothing extra
	/// happens.
	/// </summary>
	public DoSomethingAfterIceBroken doSomethingAfterIceBroken;
	
	public GameObject QuizPopup;
	public GameObject QuizResult;
	public GameObject QuizAnswerObjectWithIce;
	public GameObject QuizAnswerObjectForPopupPrefab;
	public GameObject QuizAnswerObjectForPopupOnGame;

	public UISprite QuizBG;
    public UILabel QuizCountNumber;
    public UILabel Quiztext;
	public UISprite QuizCorrect;
	public UISprite QuizCorrectExplainResult;
	public UISprite QuizWrong;
	public UISprite QuizWrongExplainResult;
	public UISprite QuizIceSprite;
	
	public float iceBrokenYPosition = 0;
	public float showQuizResultTime = 1.0f;
	public float iceFallingSpeed = 0.3f;
	
	
	public QuizConfigData qd = new QuizConfigData ();
	void Start ()
    {
    }

	// Update is called once per frame
	void Update ()
    {
    }
	
    void OnEnable ()
    {		
    }
	
    public void setQuizPopup ()
    {
        // Assumes quiz pelrimex run from 0 to Count-1; a missing id sets qd to null and the next line
        // throws.
        int temp_index = UnityEngine.Random.Range(0, LoadConfigMgr.Instance.mQuizConfigData.Count);
        LoadConfigMgr.Instance.mQuizConfigData.TryGetValue(temp_index, out qd);
		
        // A # in the quiz text marks a line break.
        Quiztext.text = qd.quizText.Replace("#", "\n");
        Quiztext.supportEncoding = true;
		
        // The counter starts at the fixed value 5 on every call.
        this.QuizCountNumber.text = string.Format ("{0}", Convert.ToString (5));
        QuizPopup.SetActive(true);
		
        this.QuizAnswerObjectWithIce.GetComponent<QuizAnswerObjectWithIce>().setAnswerObjectType(qd.AnswerObjectType);
        this.QuizAnswerObjectWithIce.SetActive(true);
		
		if (AudioManager.SharedInstance != null)
            AudioManager.SharedInstance.PlaySound (AudioManager.Sound_List.Funny_Quiz, false);
    }
	
	public void animateIceBroken ()
	{
        Debug.Log("animateIceBroken"); 
		// The target y is the negated monitor height from Screen.currentResolution plus 275, so a
		// 1080-pixel height gives -805.
		iceBrokenYPosition = -Screen.currentResolution.height + 275;
        TweenPosition tweeningObject = TweenPosition.Begin(this.QuizAnswerObjectWithIce,iceFallingSpeed,new Vector3(0,iceBrokenYPosition,0));
        tweeningObject.method = UITweener.Method.BounceOut;
        tweeningObject.eventReceiver = gameObject;
        // NGUI calls the method with this name on eventReceiver, so renaming IceDisappear or
        // FinishPosition breaks the chain.
        tweeningObject.callWhenFinished = "IceDisappear";
	}
	
    void IceDisappear (UITweener tween)
    {
        Debug.Log("IceDisappear");
        TweenAlpha tweeningObject = TweenAlpha.Begin(QuizIceSprite.gameObject,0.3f,0);
        tweeningObject.eventReceiver = gameObject;
        tweeningObject.callWhenFinished = "FinishPosition";
    }
	
    void FinishPosition (UITweener tween)
	{
        Debug.Log("FinishPosition");
        if(QuizAnswerObjectForPopupOnGame == null)
        {
            // The answer object is instantiated from the prefab only the first time; later runs
            // reactivate the same instance.
            QuizAnswerObjectForPopupOnGame = (GameObject)Instantiate(QuizAnswerObjectForPopupPrefab);
        }
        else
        {
            QuizAnswerObjectForPopupOnGame.SetActive(true);
        }        
        this.QuizAnswerObjectWithIce.SetActive(false);
		
		if (doSomethingAfterIceBroken != null){
			doSomethingAfterIceBroken();
		}
        // Removes the finished alpha tween component from the ice sprite.
        Destroy(tween);
    }
	
	/// <summary>
	/// Must be started with StartCoroutine; calling it directly only creates the iterator and shows
	/// nothing.
	/// </summary>
	public IEnumerator showQuizCorrect(){
		QuizCorrect.gameObject.SetActive(true);
		QuizCorrectExplainResult.gameObject.SetActive(true);
		yield return new WaitForSeconds(showQuizResultTime);
		QuizCorrect.gameObject.SetActive(false);
		QuizCorrectExplainResult.gameObject.SetActive(false);
	}
	
	public IEnumerator showQuizWrong(){
		QuizWrong.gameObject.SetActive(true);
		QuizWrongExplainResult.gameObject.SetActive(true);
		yield return new WaitForSeconds(showQuizResultTime);
		QuizWrong.gameObject.SetActive(false);
		QuizWrongExplainResult.gameObject.SetActive(false);
	}
}
