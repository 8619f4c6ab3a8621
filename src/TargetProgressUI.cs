/*
 * Displays a level's task targets and their live progress. OpenTargetProgressUI reads the level's
 * task configs, initialises one TargetItemScript per task and hides unused slots. It then sizes
 * the background and pads names to the longest one. SetMaxLength has to follow InitTargetItem,
 * because InitTargetItem replaces the name. Each TargetItemScript then reads its counter from game
 * singletons in Update on every frame and rewrites its label and completion mark. The same
 * component also opens and closes the run-progress bar through RunProgressUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetItemScript : MonoBehaviour
{
	public UISprite CompleteMarkSprite;
	public UILabel NameLabel;
	public UILabel ProgressLabel;

	private int mTaskType;
	private string mStrTaskName = string.Empty;
	private string mStrLastString;
	private float refTargetValue;
	private float completeCount;
	private int maxLength;
	private bool bIsPlay;
	/// <summary>
	/// Pads mStrTaskName with trailing spaces so the labels line up. Each missing character adds
	/// four spaces, and an exact fit adds one space. For example, name length 6 with maxLength 8
	/// gives dis 2 and eight spaces, length 8 gives one space, and longer names are left unchanged.
	/// A name containing Combo counts as two characters shorter. Each call appends to the current
	/// name, and InitTargetItem resets it.
	/// </summary>
	public void SetMaxLength (int nlength)
	{
		maxLength = nlength;
		int len = mStrTaskName.Length;
		
		if (mStrTaskName.Contains("Combo"))
		{
			len = mStrTaskName.Length - 5 + 3;
		}
		
		if (len <= maxLength)
		{
			int dis = maxLength - len;
			
			string strTmp = string.Empty;
			
			if (dis == 0)
			{
				strTmp += " ";
			}
			
			for (int i = 0; i < dis; i++)
			{
				strTmp += "    ";
			}
			mStrTaskName += strTmp;
		}
	}
	
	/// <summary>
	/// Clears the mark and the sound flag, stores the task, and builds the suffix. The suffix is
	/// "/" plus the target count, or "/" plus the letter string for letter tasks, which are passed
	/// 0 as the count.
	/// </summary>
	public void InitTargetItem (int nTaskType, string strTaskName, float nTargetCompleteCount, string strLetter = "")
	{
		ResetStats ();
		mTaskType = nTaskType;
		mStrTaskName = strTaskName;
		completeCount = nTargetCompleteCount;
		if (nTaskType == (int)TASK_TYPE.TASK_LETTER)
		{
			mStrLastString = "/" + strLetter;
		}
		else
		{
			mStrLastString = "/" + nTargetCompleteCount;
		}
		// Takes a first reading of the task's counter before the item is shown.
		getTaskRef(ref refTargetValue);
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Copies the live counter for the current task type from a game singleton into refValue.
	/// Letter tasks, collision tasks and unlisted types leave refValue unchanged, so it keeps its
	/// previous value.
	/// </summary>
	private void getTaskRef(ref float refValue)
	{
		switch (mTaskType)
		{
		case (int)TASK_TYPE.TASK_LETTER:
			break;
			
		case (int)TASK_TYPE.TASK_TONG:
			refValue = GamePlayer.SharedInstance.nFinshSliderTong;
			break;
			
		case (int)TASK_TYPE.TASK_COINCOUNT:
			refValue = GamePlayer.SharedInstance.CoinCountTotal;
			break;
			
		case (int)TASK_TYPE.TASK_BEARFATWOMAN:
			refValue = GamePlayer.SharedInstance.mBearFatWomanNum;
			break;
			
		case (int)TASK_TYPE.TASK_RUNDISTANCE:
			refValue = GamePlayer.SharedInstance.mSpecialTrackDistance;
			break;
			
		case (int)TASK_TYPE.TASK_SCORE:
			refValue = GamePlayer.SharedInstance.Score;
			break;
			
		case (int)TASK_TYPE.TASK_JUMPORSLIDE:
			// Jumps and slides are counted together toward one target.
			refValue = GamePlayer.SharedInstance.nFinshJumpNum + GamePlayer.SharedInstance.nFinshSliderNum;
			break;
			
		case (int)TASK_TYPE.TASK_COLLISION:
			break;
			
		case (int)TASK_TYPE.TASK_TIMELIMITEDTIME:
			refValue = GameController.SharedInstance.LevelLimitedTime;
			break;
			
		case (int)TASK_TYPE.TASK_TEARDOWNENEMY:
			refValue = GamePlayer.SharedInstance.TearDownCount;
			break;
			
		case (int)TASK_TYPE.TASK_CATCHMOVEBOX:
			refValue = MovingBoxMgr.ShareInstance.CatchCount;
			break;
			
		case (int)TASK_TYPE.TASK_CRASHENEMY:
			refValue = GamePlayer.SharedInstance.mCrashNum;
			break;
			
		case (int)TASK_TYPE.TASK_ANSWER_QUESTION_RIGHTCOUNT:
			refValue = GamePlayer.SharedInstance.QuizRightAnswerCount;
			break;
		case (int)TASK_TYPE.TASK_COMBOCOUNT:
			refValue = GamePlayer.SharedInstance.MaxComboCount;
			break;
		case (int)TASK_TYPE.TASK_TEARDOWNENEMYCOUNT:
			refValue = GamePlayer.SharedInstance.TearYouDownCount;
			break;
		case (int)TASK_TYPE.TASK_JUMPTHROUGHBULL:
			refValue = GamePlayer.SharedInstance.JumpFromBullCount;
			break;
		default:
			break;
		}
	}
	
	void Update ()
	{
		UpdateTargetProgress ();
	}
	
	private void UpdateTargetProgress ()
	{
		getTaskRef(ref refTargetValue);

		// Letter tasks show the collected letters in list order followed by the uppercased suffix.
		// They complete only when every letter is collected.
		if (mTaskType == (int)TASK_TYPE.TASK_LETTER)
		{
			bool bIsComplete = false;
			string strCollectLetterName = UpdateLetterCollectProgress(ref bIsComplete);
			if (bIsComplete)
			{
				progressBarState((int)STATE_GOLOD.STATE_GOLD_RIGHT);
			}

			ProgressLabel.text = mStrTaskName +string.Empty+ strCollectLetterName + mStrLastString.ToUpper();

		}
		else if (mTaskType == (int)TASK_TYPE.TASK_TIMELIMITEDTIME)
		{
			// Time tasks show the remaining time with one decimal, clamped at zero, and turn red
			// once the counter reaches the limit. The label stops updating once IsFinshEnd is set.
			// For example, a limit of 60 and a reading of 45.32 show 14.7.
			if (!GameLevelMgr.SharedInstance.IsFinshEnd)
			{
				if (refTargetValue >= completeCount)
				{
					progressBarState((int)STATE_GOLOD.STATE_GOLD_WRONG);
				}
				else
				{
					progressBarState((int)STATE_GOLOD.STATE_GOLD_RIGHT);
				}
				float value =  completeCount-refTargetValue;
				value = value < 0 ? 0 : value;
				ProgressLabel.text = mStrTaskName +string.Empty+ string.Format("{0:0.0}",value) + mStrLastString;

			}
		}
		else if (mTaskType == (int)TASK_TYPE.TASK_CRASHENEMY)
		{
			// Crash tasks count down the remaining allowance, shown as 0 once it is exceeded. They
			// stay complete while the count is within the limit and turn red beyond it.
			float value = completeCount - refTargetValue;
			value = value < 0 ? 0 : value ;
			ProgressLabel.text= mStrTaskName +string.Empty+ value + mStrLastString;
			
			if (refTargetValue <= completeCount)
			{
				progressBarState((int)STATE_GOLOD.STATE_GOLD_RIGHT);
			}
			else
			{
				progressBarState((int)STATE_GOLOD.STATE_GOLD_WRONG);
			}
		}
		else
		{
			// Other tasks complete once the counter reaches the target, and nothing here turns
			// them back until InitTargetItem runs again.
			if (refTargetValue >= completeCount)
			{
				progressBarState((int)STATE_GOLOD.STATE_GOLD_RIGHT);
			}

			if (mTaskType == (int)TASK_TYPE.TASK_RUNDISTANCE)
			{
				ProgressLabel.text =mStrTaskName +string.Empty+ string.Format("{0:0.0}",refTargetValue) + mStrLastString;
			}
			else
			{
				ProgressLabel.text = mStrTaskName +string.Empty+ refTargetValue + mStrLastString;
			}
		}
	}

	/// <summary>
	/// WRONG hides the mark and colours the label red. RIGHT shows the mark, colours it yellow, and
	/// plays the completion sound only on the first RIGHT since the last ResetStats.
	/// </summary>
	private void progressBarState (int state)
	{
		switch (state)
		{
		case (int)STATE_GOLOD.STATE_GOLD_WRONG:
			CompleteMarkSprite.gameObject.SetActive(false);
			ProgressLabel.color = Color.red;
			break;
		case (int)STATE_GOLOD.STATE_GOLD_RIGHT:
		{
			if(!bIsPlay)
			{
				AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.MissionComplete, false, 1f, 1f, false);
				bIsPlay = true;
			}
			CompleteMarkSprite.gameObject.SetActive(true);
			ProgressLabel.color = Color.yellow;
		}
			break;
		default:
			break;
		}
	}
	
	private void ResetStats ()
	{
		bIsPlay = false;
		CompleteMarkSprite.gameObject.SetActive(false);
		ProgressLabel.color = Color.white;
	}
	
	/// <summary>
	/// Joins the letters marked finished and reports completion when none is unfinished. A null or
	/// empty list yields an empty string and bIsComplete true.
	/// </summary>
	private string UpdateLetterCollectProgress (ref bool bIsComplete)
	{
		bIsComplete = true;

		List<LetterData> lstLetterData = GamePlayer.SharedInstance.mLetterDatas;
		string str = string.Empty;
		if (null != lstLetterData)
		{
			for (int i = 0; i < lstLetterData.Count; i++)
			{
				if (lstLetterData[i].isFinsh)
				{
					str += lstLetterData[i].strLetter;
				}
				else
				{
					bIsComplete = false;
				}
			}
		}
		return str;
	}
}


public class TargetProgressUI : MonoBehaviour
{
	public UISprite mBackGroundSprite;

	public TargetItemScript[] mTargetItems;

	[SerializeField]
	private GameObject mMissionUIRoot;
	[SerializeField]
	private GameObject mRunProgressUIRoot;
	[SerializeField]
	private RunProgressUI mRunProgressUI;

	private int targetWordMaxLength;
	private int unitWith;
	Vector3 oldPos = Vector3.zero;
	private bool bIsCharCollect;

	string completeCondition2adjust = string.Empty;

	/// <summary>
	/// Stores the background's starting position, and a tenth of its authored width as the unit
	/// that AdjustBackGround scales by.
	/// </summary>
	void Awake ()
	{
		oldPos = mBackGroundSprite.transform.localPosition;
		unitWith = mBackGroundSprite.width / 10;
	}

	public void OpenTargetProgressUI (int nLevelId)
	{
		// Endless and boss modes show no task targets.
		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless
		    || GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
		{
			return ;
		}
		gameObject.SetActive(true);
		mMissionUIRoot.gameObject.SetActive(true);

		// Indexing the dictionary throws if the level has no task config.
		Dictionary<int,LevelTaskConfigData> mDicLevelTask = LoadConfigMgr.Instance.mDicLevelTaskConfigData[nLevelId];
		int index = 0;
		
		int taskType = 0;
		targetWordMaxLength = 0;
		completeCondition2adjust = string.Empty;
		bIsCharCollect = false;

		string name = string.Empty;

		float completeCondition = 0f;
		//收集字母的字母
		string collectLetterName = string.Empty;
		foreach(KeyValuePair<int,LevelTaskConfigData> item in mDicLevelTask)
		{
			// Items are filled in the dictionary's enumeration order.
			if (!mTargetItems[index].gameObject.activeSelf)
			{
				mTargetItems[index].gameObject.SetActive(true);
			}

			taskType = item.Value.taskType;
			name = item.Value.taskDesc;

			//文字长度算进关卡UI处理
			if (name.Contains("Combo"))
			{
				int len = name.Length - 5 + 3;
				targetWordMaxLength = len > targetWordMaxLength ? len : targetWordMaxLength;
			}
			else
			{
				targetWordMaxLength = name.Length > targetWordMaxLength ? name.Length : targetWordMaxLength;
			}

			// Keeps the longest completeCondition string, which AdjustBackGround uses for the
			// width.
			completeCondition2adjust = completeCondition2adjust.Length> item.Value.completeCondition.Length? completeCondition2adjust: item.Value.completeCondition;

			if (taskType == (int)TASK_TYPE.TASK_LETTER)
			{
				// For letter tasks the condition is an id into the letter-name table. An id with
				// no entry logs an error and returns early from setup.
				int fubenId = int.Parse(item.Value.completeCondition);

				LetterNameConfigData mLetterNameConfig = null;
				if (!LoadConfigMgr.Instance.mDicLetterNameConfigData.TryGetValue(fubenId, out mLetterNameConfig))
				{
					Debug.LogError("not find fubenTaskTypeID = " + fubenId);
					return;
				}
				string strLetterName = mLetterNameConfig.strLetterName;
				
				collectLetterName = strLetterName;
				bIsCharCollect = true;
			}
			else if (taskType == (int)TASK_TYPE.TASK_RUNDISTANCE 
			         || taskType == (int)TASK_TYPE.TASK_TIMELIMITEDTIME )
			{
				// Distance and time targets are parsed as floats and all others as integers. A
				// non-numeric condition makes the parse throw.
				completeCondition = float.Parse(item.Value.completeCondition);
			}
			else
			{
				completeCondition = int.Parse(item.Value.completeCondition);
			}

			if (index < mTargetItems.Length)
			{
				if (taskType == (int)TASK_TYPE.TASK_LETTER)
				{
					mTargetItems[index].InitTargetItem(taskType,name,0,collectLetterName);
				}
				else
				{
					mTargetItems[index].InitTargetItem(taskType,name,completeCondition,string.Empty);
				}
			}
			index++;
		}

		// Slots beyond the task count are hidden.
		for (int i = index; i < mTargetItems.Length; ++i)
		{
			if (mTargetItems[i].gameObject.activeSelf )
			{
				mTargetItems[i].gameObject.SetActive(false);
			}
		}

		AdjustBackGround(index);

		adjustAignTargetLable();
	}

	/// <summary>
	/// 字符串补空格对齐;
	/// </summary>
	void adjustAignTargetLable ()
	{
		for (int i = 0; i < mTargetItems.Length; i++)
		{
			mTargetItems[i].SetMaxLength(targetWordMaxLength);
		}
	}

	/// <summary>
	/// 根据任务个数调整背景的宽度和高度;
	/// </summary>
	/// <param name="adjustment">Adjustment.</param>
	private void AdjustBackGround (int adjustment)
	{
		// Restores the original position first, so repeated opens do not add up the offset.
		mBackGroundSprite.transform.localPosition = oldPos;
		Vector3 temppos = mBackGroundSprite.transform.localPosition;

		//任务对应的调整;
		int sp = adjustment * 50;

		// Height is 50 per task, and the y offset is 5 times the task count's distance from three.
		// For example, 2 tasks give height 100 with y lowered by 5, and 3 tasks give 150 with no
		// shift.
		temppos.y += -Mathf.Abs(3 - (adjustment)) * 5;

		mBackGroundSprite.height = sp;
		mBackGroundSprite.transform.localPosition = temppos;


		float itemNameWidthRate = 1.5f;
		if (bIsCharCollect)
		{
			itemNameWidthRate = 2f;
		}

		//根据最大长度的字符串来进行循环适配，保证对齐;
		float completeConditionLength = completeCondition2adjust.Length * itemNameWidthRate + targetWordMaxLength;

		// Width is unitWith × (condition length × rate + longest name length), with rate 2 when a
		// letter task exists and 1.5 otherwise. For example, unitWith 40, condition "1000" and
		// name length 8 give 40 × (6 + 8) = 560.
		mBackGroundSprite.width = (int)(unitWith * completeConditionLength);
	}
	
	public void CloseTargetProgressUI ()
	{
		mMissionUIRoot.SetActive(false);
		gameObject.SetActive(false);
	}
	
	public void OpenLevelRunProgressUI (int nLevelID)
	{
		FubenConfigData mFubenConfigData = null;
		// An unknown level id only logs an error and leaves the bar closed.
		if (LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(nLevelID, out mFubenConfigData))
		{
			gameObject.SetActive(true);
			mRunProgressUIRoot.SetActive(true);
			
			int len = mFubenConfigData.nLevelLength;
			
			mRunProgressUI.OpenLevelRunProgressUI(len);

		}
		else
		{
			Debug.LogError("not find level config data level id == " + nLevelID);
		}

	}
	/// <summary>
	/// Closes the bar through RunProgressUI before hiding its root, and leaves this object active.
	/// </summary>
	public void CloseLevelRunProgressUI ()
	{
		mRunProgressUI.CloseRunProgressBar();
		mRunProgressUIRoot.SetActive(false);
	}
}
