/*
 * Drives the in-match PVP overlay: a cycling "opponent running" text, effect popups chosen by id,
 * two bubbles and the enemy head icon. Instance is read from PkPage rather than stored here. Awake
 * and Close call reset, which hides both bubbles, restores the icon colour and shows the score row
 * instead of the tips row. ShowEffect either flies in a sprite label, swapping the score row for
 * the tips row for a while, or shows one bubble and hides the other.
 */
using UnityEngine;

public class PVPPlayUI : MonoBehaviour {

	public static PVPPlayUI Instance
	{
		get
		{
			return PkPage.Instance.pvpPlayUI;
		}
	}

	public void Open()
	{
		NGUITools.SetActive (gameObject,true);
	}

	public void Close()
	{
		NGUITools.SetActive (gameObject,false);
		reset ();
	}

	void Awake()
	{
		reset ();
		currentAnimation = GetComponent<Animation> ();
	}
	
	[SerializeField]
	private UILabel otherScoreLabel;
	
	[SerializeField]
	private UISprite mEnemyHeadIcon;
	
	[SerializeField]
	private GameObject mTipsContainer;
	
	[SerializeField]
	private GameObject mScoreContainer;
	
	[SerializeField]
	private UILabel mEnemyScoreLabel;
	
	[SerializeField]
	private UISprite mMovingLabel;
	
	[SerializeField]
	private UISprite mBubbleBoost;
	
	[SerializeField]
	private UISprite mBubbleTear;
	
	[SerializeField]
	private UISprite mNameTag;
	
	private Animation currentAnimation;
	
	private int index;
	
	private float currentAddiveTime;
	
	private float intervalTime = 1f;
	
	/// <summary>
	/// Once per intervalTime seconds, index advances and index % 4 dots are appended, so the text
	/// cycles through 0 to 3 dots; index 6 gives two dots. The timer is set back to 0, so any
	/// overshoot past the interval is dropped.
	/// </summary>
	void Update()
	{
		currentAddiveTime += Time.deltaTime;
		if (currentAddiveTime >= intervalTime)
		{
			currentAddiveTime = 0;
			index ++;
			int i = index % 4;
			string s = "对手奔跑中";
			for(int j = 0 ; j<i;j++)
			{
				s += ".";
			}
			mEnemyScoreLabel.text = s;
		}
	}
	
	void OnApplicationQuit()
	{
		ISingleton<PVPLogic>.Instance.OnExitGame (-1, 0);
		Debug.Log ("OnApplicationQuit");
	}
	
	public void reset()
	{
		mBubbleBoost.alpha = 0f;
		mBubbleTear.alpha = 0f;
		onEnemyIconRotateFinish ();
		NGUITools.SetActive(mScoreContainer.gameObject , true);
		NGUITools.SetActive(mTipsContainer.gameObject , false);
	}
	
	public void ShowEffect(int id)
	{
		// Pelrimex 1 to 5 show the moving label; only 2 (PKout) stays without returning to the score
		// row. Pelrimex 6 and 7 show the bubbles, and other pelrimex do nothing.
		switch (id)
		{
		case 1:
			mMovingLabel.spriteName = "PKmiss";
			ShowMovingLabelEffect();
			break;
		case 2:
			mMovingLabel.spriteName = "PKout";
			ShowMovingLabelEffect(false);
			break;
		case 3:
				mMovingLabel.spriteName = "Combo100";
				ShowMovingLabelEffect();
				break;
		case 4:
				mMovingLabel.spriteName = "Combo200";
				ShowMovingLabelEffect();
				break;
		case 5:
				mMovingLabel.spriteName = "Combo300";
				ShowMovingLabelEffect();
				break;
		case 6:
				ShowBoostBubble ();
				break;
		case 7:
				ShowTearCardBubble();
				break;
		default:
				break;
		}
	}
	
	private void ShowBoostBubble()
	{
		// The bubble is made fully visible, then its TweenAlpha is rewound to factor 0 and
		// replayed with a 2-second delay. The other bubble is hidden so only one shows at a time.
		mBubbleBoost.alpha = 1f;
		mBubbleBoost.GetComponent<TweenAlpha>().delay = 2f;
		mBubbleBoost.GetComponent<TweenAlpha>().tweenFactor = 0;
		mBubbleBoost.GetComponent<TweenAlpha>().Play();
		mBubbleTear.alpha = 0;
	}
	private void ShowTearCardBubble()
	{
		int roleId = ISingleton<PVPLogic>.Instance.mPvpMatchData.enemy_roleid;
		System.Collections.Generic.Dictionary<int, CharacterNameTagConfigData> nameConfig = LoadConfigMgr.Instance.mCharacterNameTagConfigData;
		// Int Random.Range excludes its upper bound, so with 5 entries randomIndex is 0 to 3. The
		// loop counts only entries whose character differs from the enemy role and sets the tag of
		// the entry where that count equals randomIndex. If too few entries qualify, no tag is
		// set.
		int randomIndex = Random.Range(0 , nameConfig.Count - 1);
		int index = 0;
		foreach (var item in nameConfig)
		{
			if(item.Value.nCharacterId != roleId)
			{
				if(index == randomIndex)
				{
					UIDialogMgr.Instance.SetGoodsItemSprite(PrizeGoodsType.PrizeGoods_NameTag , mNameTag , item.Key , false , false);
					break;
				}
				index ++;
			}
		}
		
		mBubbleTear.alpha = 1;
		mBubbleTear.GetComponent<TweenAlpha>().delay = 2f;
		mBubbleTear.GetComponent<TweenAlpha>().tweenFactor = 0;
		mBubbleTear.GetComponent<TweenAlpha>().Play();
		mBubbleBoost.alpha = 0f;
	}
	
	private void ShowMovingLabelEffect(bool bTweenBack = true)
	{
		// Stopping iTween and cancelling the pending OnTweenFinish lets a new effect interrupt the
		// previous one, so the old timer cannot restore the score row partway through.
		iTween.Stop(gameObject);
		
		CancelInvoke("OnTweenFinish");
		
		NGUITools.SetActive(mScoreContainer.gameObject , false);
		NGUITools.SetActive(mTipsContainer.gameObject , true);
		
		currentAnimation.Play();
		
		// The label restarts 127 units to the right at normal scale and slides to the origin in
		// 0.3 s with easeOutBack. Meanwhile it grows to x 1.05 in 0.2 s, then OnScaleBiggerFinish
		// shrinks it back to 1 in 0.1 s.
		mMovingLabel.transform.localPosition = new Vector3(127f , 0 , 0);
		
		mMovingLabel.transform.localScale = Vector3.one;
		
		iTween.MoveTo(mMovingLabel.gameObject ,  iTween.Hash("position" , Vector3.zero , "islocal" , true , "time" , 0.3f , "easeType" , iTween.EaseType.easeOutBack ));
		iTween.ScaleTo (mMovingLabel.gameObject , iTween.Hash ("x", 1.05f, "time", 0.2f, "easeType", iTween.EaseType.linear, "oncomplete", "OnScaleBiggerFinish", "oncompletetarget", this.gameObject));
		
		// When bTweenBack is false (the PKout case), the tips row stays up until reset or the next
		// effect restores the score row.
		if (bTweenBack)
			Invoke("OnTweenFinish" , 2f);
	}
	
	void OnScaleBiggerFinish()
	{
		iTween.ScaleTo (mMovingLabel.gameObject, iTween.Hash ("scale", Vector3.one, "time", 0.1f, "easeType", iTween.EaseType.linear));
	}
	
	void OnTweenFinish()
	{
		NGUITools.SetActive(mScoreContainer.gameObject , true);
		NGUITools.SetActive(mTipsContainer.gameObject , false);
	}
	
	public void RotateEnemyHeadIcon()
	{
		// The rotation tween is rewound and replayed with the icon tinted red.
		// onEnemyIconRotateFinish, which reset also calls, sets the colour back to white.
		mEnemyHeadIcon.GetComponent<TweenRotation>().tweenFactor = 0;
		mEnemyHeadIcon.GetComponent<TweenRotation>().Play();
		mEnemyHeadIcon.color = Color.red;
	}
	
	//#168 属性刷新表现优化
	
	public void onEnemyIconRotateFinish()
	{
		mEnemyHeadIcon.color = Color.white;
	}
	
	public void onEnemyRunout()
	{
		// Each call adds another Gray prefix to whatever sprite name is currently set.
		mEnemyHeadIcon.spriteName = "Gray" + mEnemyHeadIcon.spriteName;
	}
}
