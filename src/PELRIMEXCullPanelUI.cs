/*
 * Runs a timed transition panel through three states in order. In show, the logo slides to the
 * centre and the backdrop fades in; wait follows; in out, the logo slides right and the backdrop
 * fades; then the panel hides itself. Update advances the state when its duration elapses, calling
 * the wait callback and clearing the game cache on entering wait, and calling the into-out
 * callback on entering out. Boss mode uses its own durations and plays tweens instead of the
 * slide-out, while other modes show a random loading tip for the current mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class PELRIMEXCullPanelUI : MonoBehaviour 
{
	public UISprite mHeidiSprite;
	
	public Transform mLogoTrans;
	
	public GameObject Tips;
	
	public UILabel TipContent;
	
	public Transform mCommonLogoTrans;
	
	public List<TweenPosition> mTweenPosList;
	
	private eCullPanelUIState mCullPanelUIState ;

	private float mRunningTime = 0;

	/// <summary>
	/// The logo slides from x −717 to the centre during show, and from there toward +717 during
	/// out.
	/// </summary>
	private Vector3 mStartPos = new Vector3(-717.0f, 0, 0);
	private Vector3 mEndPos = new Vector3(717.0f, 0, 0);
	private float mMoveSpeed = 5f;
	
	/// <summary>
	/// Durations in seconds, indexed by the state's int value: 3 / 0.5 / 3 for normal modes and 0.8
	/// / 3 / 3 for boss mode.
	/// </summary>
	float[] mDurTime = new float[]{3f, 0.5f,  3f};
	float[] mDurBossTime = new float[]{0.8f, 3f, 3f};
	
	public delegate void IntoOutFunction();
	
	public IntoOutFunction mIntoOutFunction;
	
	public delegate void WaitFunction();
	
	public WaitFunction mWaitFunction;
	
	public TweenPosition mBossTransTweenPosition;
	
	/// <summary>
	/// Resets the logo position, backdrop alpha, timer and state, so every open restarts at the
	/// beginning of show. The boss layout is used only outside PVP.
	/// </summary>
	public void OpenCullPanelUI(IntoOutFunction intoOut, WaitFunction waitFunction)
	{
		gameObject.SetActive(true);
		mLogoTrans.localPosition = mStartPos;
		Color color = mHeidiSprite.color;
		color.a = 0f;
		mHeidiSprite.color = color;		
		
		mCullPanelUIState = eCullPanelUIState.eCullPanelUIState_Show;
		mRunningTime = 0f;
		mIntoOutFunction = intoOut;
		mWaitFunction = waitFunction;
		mHeidiSprite.gameObject.SetActive(true);
		
		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss &&!GamePlayer.SharedInstance.mIsPVP )
		{
			mCommonLogoTrans.gameObject.SetActive(false);
			//设置延迟时间
			mBossTransTweenPosition.delay = mDurBossTime[0] + mDurBossTime[1] + 0.1f;
			mBossTransTweenPosition.ResetToBeginning();
			mBossTransTweenPosition.PlayForward();
			
			for(int i = 0; i < mTweenPosList.Count; i++)
			{
				mTweenPosList[i].gameObject.SetActive(false);	
			}
			
		}
		else
		{
			mCommonLogoTrans.gameObject.SetActive(true);
			
			ShowTips();
		}
	}
	
	public void CloseCullPanelUI()
	{
		gameObject.SetActive(false);
	}
	
	void UpdateCullPanelState()
	{
		float fDureTime = 0;
		//普通关卡或者PVP
		if(GameController.SharedInstance.mPlayGameMode != ePlayGameMode.ePlayGameMode_Boss )
		{
			fDureTime  = mDurTime[ (int)mCullPanelUIState ];
		}
		else //boss战
		{
			fDureTime  = mDurBossTime[ (int)mCullPanelUIState ];
		}
		
		// Fraction of the state's duration elapsed, used as the Lerp factor. Each Lerp starts from
		// the current value, so motion eases out and lands on the target once the fraction reaches
		// 1.
		float fDieTime = mRunningTime / fDureTime;
		
		if(mCullPanelUIState == eCullPanelUIState.eCullPanelUIState_Show)
		{
			mLogoTrans.localPosition = Vector3.Lerp( mLogoTrans.localPosition, Vector3.zero, fDieTime);
			
			Color color = mHeidiSprite.color;
			color.a = 1f;
			mHeidiSprite.color = Color.Lerp( mHeidiSprite.color, color, fDieTime );
		}
		else if(mCullPanelUIState ==  eCullPanelUIState.eCullPanelUIState_Wait)
		{
		}
		else if(mCullPanelUIState ==  eCullPanelUIState.eCullPanelUIState_Out && GameController.SharedInstance.mPlayGameMode != ePlayGameMode.ePlayGameMode_Boss)
		{
			mLogoTrans.localPosition = Vector3.Lerp( mLogoTrans.localPosition, mEndPos, fDieTime);
			
			Color color = mHeidiSprite.color;
			color.a = 0f;
			mHeidiSprite.color = Color.Lerp( mHeidiSprite.color, color, fDieTime);
		}
		
	}
	// Update is called once per frame
	void Update ()
	{
		mRunningTime += Time.deltaTime;
		
		float fDureTime = 0;
		if(GameController.SharedInstance.mPlayGameMode != ePlayGameMode.ePlayGameMode_Boss )
		{
			fDureTime  = mDurTime[ (int)mCullPanelUIState ];
		}
		else
		{
			fDureTime = mDurBossTime[ (int)mCullPanelUIState ];
		}
		
		
		// On expiry the state steps to the next enum value and the timer restarts. Expiring in out
		// closes the panel and skips this frame's visual update.
		if(mRunningTime >= fDureTime)
		{
			if(mCullPanelUIState != eCullPanelUIState.eCullPanelUIState_Out)
			{
				mCullPanelUIState = (eCullPanelUIState)((int)mCullPanelUIState + 1);
				
				mRunningTime = 0;
				if(mCullPanelUIState == eCullPanelUIState.eCullPanelUIState_Wait)
				{
					if(mWaitFunction != null)
					{
						mWaitFunction();
					}
					GameController.SharedInstance.ClearCache();
					
					//boss 播放不同的效果
					if(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss )
					{
						for(int i = 0; i < mTweenPosList.Count; i++)
						{
							mTweenPosList[i].gameObject.SetActive(true);	
							mTweenPosList[i].ResetToBeginning();
							mTweenPosList[i].PlayForward();
						}
					}
					
				}
				if(mCullPanelUIState == eCullPanelUIState.eCullPanelUIState_Out)
				{
					if(mIntoOutFunction != null)
					{
						mIntoOutFunction();
					}
					
					//boss 播放不同的效果
					if(GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss )
					{
						mHeidiSprite.gameObject.SetActive(false);				
					}
				}
			}
			else
			{
				CloseCullPanelUI();
				return;
			}
		}
		
		UpdateCullPanelState();
	}
	
	/// <summary>
	/// 随机显示启动Tips
	/// </summary>
	void ShowTips(){
		// Gathers the tips whose game type matches the current mode (Fuben maps to normal, then
		// Endless, then Boss) and shows one at random. When none match, the tips object is hidden.
		List<string> lstTip = new List<string>();
		lstTip.Clear();
		
		Dictionary<int , TipsConfigData>  tipConfig = new Dictionary<int , TipsConfigData> ();
		tipConfig.Clear ();
		
		LoadConfigMgr.Instance.LoadTipsConfigData();
		
		tipConfig = LoadConfigMgr.Instance.mTipsConfigData;
		if (tipConfig != null && tipConfig.Count > 0) {
			foreach(int key in tipConfig.Keys)
			{
				TipsConfigData tipConfigMessage = tipConfig[key];
				
				if (tipConfigMessage != null) {
					
					if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben && tipConfigMessage.nGameType == (int)eStartTipsGameType.NormalMode) {
						
						lstTip.Add(tipConfigMessage.nTipContent);
						
					} else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless && tipConfigMessage.nGameType == (int)eStartTipsGameType.EndlessMode) {
						
						lstTip.Add(tipConfigMessage.nTipContent);
						
					} else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss && tipConfigMessage.nGameType == (int)eStartTipsGameType.BossMode) {
						
						lstTip.Add(tipConfigMessage.nTipContent);
					}
				}
			}	
			
		} else {
			Debug.LogError("error=======================TipsConfigData配置表错误");
		}
		
		if(lstTip.Count > 0)
		{
			SetShow(Tips, true);
			// With int bounds, Random.Range excludes the maximum, so the index always falls inside
			// the list.
			int ranTipNum = Random.Range( 0 , lstTip.Count);
			if(TipContent != null)
			{
				TipContent.text = lstTip[ranTipNum];
			}
		}
		else
		{
			SetShow(Tips, false);
		}
	}
	
	/// <summary>
	/// Calls SetActive only on a non-null object; the default argument hides it.
	/// </summary>
	void SetShow(GameObject go, bool isShow = false){
		if(go != null){
			go.SetActive(isShow);
		}
	}
	
}
