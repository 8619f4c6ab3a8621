/*
 * Shows the level-start briefing. Open pauses play, fills one label per level task from config,
 * slides the panel to x 0, then pulses the tip label and flags that the game is waiting to start.
 * Close reverses this by sliding back to the x recorded at Open, then opens the main HUD and
 * target progress, unpauses and hides itself. Both slides take 0.5 seconds, and GameController's
 * IsPaused and IsWaitLevelStart are the shared state the two paths set and clear.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LevelStartTipUI : MonoBehaviour 
{
	public GameObject TipsLabelGo;
	public UILabel TitleLabel;
	public UILabel[] targetItems;

	private float originalx;
	private int nLevelId;

	public void Open()
	{
		if (!this.gameObject.activeSelf)NGUITools.SetActive(this.gameObject,true);

		// Recorded before the slide-in so fadeOutUI can return the panel to where it started.
		originalx = this.transform.localPosition.x;

		pauseGame();


		updateUI();
	}

	public void Close()
	{
		StartCoroutine(fadeOutUI());
	}

	private void updateUI()
	{
		nLevelId = GameLevelMgr.SharedInstance.LevelToPlay;

		int nItemId = 0;

		// Walks the current level's task configs; tasks beyond the number of target labels are
		// skipped rather than shown.
		foreach(KeyValuePair<int,LevelTaskConfigData> item in LoadConfigMgr.Instance.mDicLevelTaskConfigData[nLevelId])
		{
			if (nItemId < targetItems.Length)
			{
				if((int)LevelTaskType.eLetter == item.Value.taskType)
				{
					// Letter tasks keep an id in completeCondition, which must parse as an int;
					// the letter name looked up from it is the part that gets highlighted.
					int nFubenTaskTypeID = int.Parse(item.Value.completeCondition);
					
					LetterNameConfigData fubenTaskTypeData = null;
					if( !LoadConfigMgr.Instance.mDicLetterNameConfigData.TryGetValue(nFubenTaskTypeID , out fubenTaskTypeData) )
					{
						Debug.LogError("not find fubenTaskTypeID = " + nFubenTaskTypeID);
						// A missing letter entry ends the whole refresh here, leaving later
						// labels, the title, the slide-in and the waiting flag untouched.
						return ;
					}
					
					string strTitleName = fubenTaskTypeData.strLetterName;
					// NGUI colour tags [ffff00] and [-] make the name yellow; for example "Collect
					// A" with name "A" becomes "Collect [ffff00] A [-]".
					string strTitle = item.Value.lastWord.Replace(strTitleName, "[ffff00] " + strTitleName + " [-]");
					targetItems[nItemId].text = "·" + strTitle;
				}
				else
				{
					string strTitle = item.Value.lastWord.Replace(item.Value.completeCondition, "[ffff00] " + item.Value.completeCondition + " [-]");
					targetItems[nItemId].text = "·" + strTitle ;
					
					if((int)LevelTaskType.eTimeLimit == item.Value.taskType)
					{
						// Time-limited tasks reset LevelLimitedTime to zero as the level starts.
						GameController.SharedInstance.LevelLimitedTime = 0;
					}
				}                                                                                   

				if (!targetItems[nItemId].gameObject.activeSelf)targetItems[nItemId].gameObject.SetActive(true);
				nItemId++;
			}
		}

		// Hides labels left over from a level that had more tasks.
		for(int i = nItemId; i < targetItems.Length; i++)
		{
			targetItems[i].gameObject.SetActive(false);
		}

		FubenConfigData fbData = null;
		LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelId, out fbData);
		if (fbData != null)
		{
			TitleLabel.text = fbData.strFbName;
		}

		iTween.MoveTo(this.gameObject,iTween.Hash("x",0,"time",0.5f,"islocal",true));

		StartCoroutine(tweenTips());


	}

	private IEnumerator tweenTips()
	{
		yield return new WaitForSeconds(0.5f);
		
		// Once the slide-in has finished, the tip label pulses between normal and 1.2 times its
		// size every 0.3 seconds.
		iTween.ScaleTo(TipsLabelGo,iTween.Hash("scale",Vector3.one * 1.2f,"looptype",iTween.LoopType.pingPong,
		                                       "time",0.3f,"easetype",iTween.EaseType.easeInOutSine));
		
		GameController.SharedInstance.IsWaitLevelStart = true;
	}

	private IEnumerator fadeOutUI()
	{
		iTween.MoveTo(this.gameObject,iTween.Hash("x",originalx,"time",0.5f,"islocal",true));
		
		yield return new WaitForSeconds(0.5f);

		// This runs only after the 0.5 second slide-out, so the HUD appears once the briefing has
		// left the screen.
		IngameUIMgr.Instance.OpenIngameMainUI();
		IngameUIMgr.Instance.OpenTargetProgressUI(nLevelId);

		unDoPauseGame();

		GameController.SharedInstance.IsWaitLevelStart = false;

		NGUITools.SetActive(this.gameObject,false);
	}

	private void pauseGame()
	{
		GameController.SharedInstance.IsPaused = true;

		GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyIdle,false,true,0.1f);
	}

	private void unDoPauseGame()
	{
		GameController.SharedInstance.IsPaused = false;

		GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRun,false,true,0.1f);
	}
}
