/*
 * Shows one newbie tip at a time over gameplay, pausing the game while the shared Tip pulses. Each
 * regular Open method hides every tip and shows Tip, then reveals its own tip and starts
 * tweenTips. Closing unpauses, switches to the run animation, and clears whichever tear or boss
 * guide flag was showing, saving the profile. The bull guide has its own open and close pair: it
 * skips hiding the other tips and leaves the animation alone.
 */
using UnityEngine;
using System.Collections;

public class PELRIMEXNewbieGuideUI : MonoBehaviour {

    public GameObject TipFatWoman;
    public GameObject TipTiTong;
    public GameObject TipTear;
    public GameObject Tip;
    public GameObject BullGuide;
	public GameObject BossTip;
	
	/// <summary>
	/// If both flags are set, closing clears only the tear guide and bShowingBoss stays true.
	/// </summary>
	public bool bShowingTearGuide = false;
	public bool bShowingBoss = false;
	
	public void OpenTipFatWomanUI()
    {
        OpenPELRIMEXNewbieGuideUI();
        if (TipFatWoman != null)
        {
            NGUITools.SetActive(TipFatWoman, true);
            StartCoroutine(tweenTips(true));
        }
    }

    public void OpenTipTiTongUI()
    {
        OpenPELRIMEXNewbieGuideUI();
        if (TipTiTong != null)
        {
            NGUITools.SetActive(TipTiTong, true);
            StartCoroutine(tweenTips());
        }
    }

    public void OpenTipTear()
    {
        OpenPELRIMEXNewbieGuideUI();
        if (TipTear != null)
        {
            NGUITools.SetActive(TipTear, true);
            StartCoroutine(tweenTips());
        }
        // Set even when TipTear is unassigned, so closing still clears the profile's tear guide
        // flag.
        bShowingTearGuide = true;
    }

    public void OpenTipBoss()
    {
        OpenPELRIMEXNewbieGuideUI();
        if (BossTip != null)
        {
            NGUITools.SetActive(BossTip, true);
            StartCoroutine(tweenTips());
        }
        bShowingBoss = true;
    }

    private IEnumerator tweenTips(bool bIsTipFatWomen = false)
    {
        // The pause and tween start only after the current frame ends, not in the same call as the
        // Open method.
        yield return new WaitForEndOfFrame();
        if (Tip != null)
        {
            // Scales Tip to 1.2 times and back in 0.3 second legs, looping ping-pong with sine
            // easing.
            iTween.ScaleTo(Tip, iTween.Hash("scale", Vector3.one * 1.2f, "looptype", iTween.LoopType.pingPong, "time", 0.3f, "easetype", iTween.EaseType.easeInOutSine));                      
            GameController.SharedInstance.IsPaused = true;
            // The fat-woman tip keeps the player's current animation; every other tip switches to
            // idle.
            if (!bIsTipFatWomen)
            {
                GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyIdle, false, true, 0.1f);
            }
        }
    }

    public void OpenPELRIMEXNewbieGuideUI()
    {
        NGUITools.SetActive(gameObject, true);
        SetShow(TipFatWoman);
        SetShow(TipTiTong);
        SetShow(TipTear);
        SetShow(BullGuide);
		SetShow(BossTip);
        SetShow(Tip, true);
    }

    public void ClosePELRIMEXNewbieGuideUI()
    {
        GameController.SharedInstance.IsPaused = false;
        GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRun, false, true, 0.1f);
        StopCoroutine("tweenTips");
        NGUITools.SetActive(gameObject, false);
		
		if (bShowingTearGuide)
		{
			GameProfile.SharedInstance.IsTearCardNewbieGuide = false;
			GameProfile.SharedInstance.Serialize();
			bShowingTearGuide = false;
		}
		else if (bShowingBoss)
		{
			GameProfile.SharedInstance.IsBossNewbieGuide = false;
			GameProfile.SharedInstance.Serialize();
			bShowingBoss = false;
		}
    }

    public void OpenBullGuideTip()
    {
        if (BullGuide != null)
        {
            gameObject.SetActive(true);
            SetShow(Tip, true);

            BullGuide.SetActive(true);
            StartCoroutine(tweenTips());
        }
    }

    public void CloseBullGuideTip()
    {
        if (BullGuide != null)
        {
            // Marks the bull guide as done in the saved profile before unpausing and hiding.
            GameProfile.SharedInstance.bIsGuideJumpFromBull = true;
            GameProfile.SharedInstance.Serialize();
            GameController.SharedInstance.IsPaused = false;
            
            gameObject.SetActive(false);
            BullGuide.SetActive(false);
            StopCoroutine("tweenTips");
        }
    }

    /// <summary>
    /// Show or hide that ignores null; the default hides, so calls without a flag turn the object
    /// off.
    /// </summary>
    private void SetShow(GameObject go, bool isShow = false)
    {
        if (go != null)
        {
            NGUITools.SetActive(go, isShow);
        }
    }
    
}
