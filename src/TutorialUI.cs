/*
 * Shows a swipe-direction arrow tip and locks the player's sideways subway moves during the first
 * guide. Each tip looks up a direction entry, places and rotates ArrowSpr from it, marks that
 * direction as guided, and moves the arrow while the UI fades. OpenTutorialUI runs only until all
 * four directions have been guided, and it closes itself after one second. CommonTutorial, TTTips
 * and BullTip share one timed tip at a time, which CommCloseUI closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialUI : MonoBehaviour
{
	private class paramStuct
	{
		public string strKey;
		public bool bCompleteGuide;

		//本地旋转
		public Vector3 localRotation;
		public Vector3 localPosition;
		
		public Vector3 startPoin, endPoin;
		public paramStuct (string key, Vector3 localPos, Vector3 localRot, Vector3 startPoint, Vector3 endPoint)
		{
			strKey = key;
			localRotation = localRot;
			localPosition = localPos;
			startPoin = startPoint;
			endPoin = endPoint;
		}
	}

	/// <summary>
	/// Holds one entry per swipe direction: the key, the arrow's position and rotation, and the
	/// local end point the arrow moves to.
	/// </summary>
	paramStuct[] parameters =
	{
		new paramStuct("Up"   , new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f),new Vector3(63.8f, -150.6f, 0f),new Vector3(0, 200, 0f)),
		new paramStuct("Down" , new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 180f),new Vector3(0f, 0f, 0f),new Vector3(0, -200, 0f)),
		new paramStuct("Left" , new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 90f),new Vector3(198f, 32f, 0f),new Vector3(-150, 0f, 0f)),
		new paramStuct("Right", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, -90f),new Vector3(-103.15f, 32.67f, 0f),new Vector3(150, 0f, 0f))
	};
	
	public UISprite ArrowSpr;

	//tt指引
	private const int g_const_TTTipsCount = 3;
	private int nTTTipsCount = 0;

	

	//子地铁移动指引
	private List<int> mCompleteList = new List<int>();
	
	/// <summary>
	/// Searches linearly by key and returns null when no entry matches.
	/// </summary>
	private paramStuct getParam (string Key)
	{
		if (parameters != null)
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				if (parameters[i].strKey.Equals(Key))
				{
					return parameters[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 刚开始进战斗清指引状态;
	/// </summary>
	public void ClearGuidStats ()
	{
		nTTTipsCount = 0;
		
		// Guide flags are reset only in fuben mode when that fixed level's stats exist and are
		// marked first pass. Otherwise the flags keep their current values, which start false.
		LevelStats mFubenStat = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);


		if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben
		    && mFubenStat != null
		    && mFubenStat.bIsFirstPass)
		{
			GameController.SharedInstance.IsAllowMoveSubwayPosLeftOrRight = false;
			
			if (parameters != null)
			{
				for (int i = 0; i < parameters.Length; i++)
				{
					parameters[i].bCompleteGuide = false;				
				}
			}
		}
	}
	
	private void tweenUI (paramStuct param)
	{
		// Fades this object from alpha 1 to 0.5 over one second while the arrow moves to the
		// entry's local end point over 0.8 seconds.
		TweenAlpha tween = TweenAlpha.Begin(gameObject, 1.0f, 1.0f);
		tween.from = 1;
		tween.to = 0.5F;
		iTween.MoveTo(ArrowSpr.gameObject, iTween.Hash("position", param.endPoin, "islocal", true, "time", 0.8f));
	}
	
	public void OpenTutorialUI (TouchDirection dir)
	{
		if (IsCompleteGuid())
		{
			return;
		}

		// Sideways moves stay locked while a tip shows, and left or right tips unlock only their
		// own direction.
		GameController.SharedInstance.IsAllowMoveSubwayPosLeftOrRight = false;
		gameObject.SetActive(true);
		// Invoke runs on scaled time, so the close waits one second of game time.
		Invoke("CloseTutorialUI", 1f);

		switch (dir)
		{
		case TouchDirection.eDown:
			{
				showTip("Down");
			}
			break;
		case TouchDirection.eLeft:
			{
				GameController.SharedInstance.IsAllowMoveSubwayPosLeftOrRight = true;
				GameController.SharedInstance.IsAllowMoveSubwayPosLeft = true;	
				GameController.SharedInstance.IsAllowMoveSubwayPosRight = false;
				showTip("Left");
			}
			break;
		case TouchDirection.eRight:
			{
				GameController.SharedInstance.IsAllowMoveSubwayPosLeftOrRight = true;
				GameController.SharedInstance.IsAllowMoveSubwayPosLeft = false;	
				GameController.SharedInstance.IsAllowMoveSubwayPosRight = true;
				showTip("Right");
			}
			break;
		case TouchDirection.eUp:
			{
				showTip("Up");
			}
			break;
		}
	}
	private void showTip (string dir)
	{
		paramStuct param = null;
		param = getParam(dir);
		if (param != null)
		{
			setParam(param);
		}
		tweenUI(param);
	}
	
	private void setParam (paramStuct param)
	{
		// Showing a direction through either tip path marks it guided, so tips from CommonTutorial
		// also count toward IsCompleteGuid.
		ArrowSpr.transform.localRotation = Quaternion.Euler(param.localRotation);
		ArrowSpr.transform.localPosition = param.localPosition;
		
		if (!param.bCompleteGuide)
		{
			param.bCompleteGuide = true;
		}

	}
	
	private bool IsCompleteGuid ()
	{
		// Returns true only when all four entries are guided.
		if (parameters != null)
		{
			for (int i = 0; i < parameters.Length; i++)
			{
				if (!parameters[i].bCompleteGuide)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	private void CloseTutorialUI ()
	{
		// Once every direction is guided, all sideways moves are unlocked. Until then the lock
		// stays on after each tip closes.
		if (IsCompleteGuid())
		{
			GameController.SharedInstance.IsAllowMoveSubwayPosLeftOrRight = true;
			GameController.SharedInstance.IsAllowMoveSubwayPosLeft = true;
			GameController.SharedInstance.IsAllowMoveSubwayPosRight = true;
		}
		else
		{
			GameController.SharedInstance.IsAllowMoveSubwayPosLeftOrRight = false;
		}
		
		gameObject.SetActive(false);
	}

	public void TTTips ()
	{
		// Shows at most three down tips per ClearGuidStats.
		if (nTTTipsCount >= g_const_TTTipsCount)
		{
			return ;
		}
		CommonTutorial(TouchDirection.eDown);
		nTTTipsCount++;
	}
	
	private bool bIsTutorial = false;
	public void CommonTutorial (TouchDirection dir, float duration = 1f)
	{
		// A tip that is already showing blocks new ones until CommCloseUI clears bIsTutorial.
		if (bIsTutorial)
		{
			return ;
		}


		
		gameObject.SetActive(true);
		Invoke("CommCloseUI", duration);
		
		switch (dir)
		{
		case TouchDirection.eUp:
			{
				showTip("Up");
			}
			break;
		case TouchDirection.eDown:
			{
				showTip("Down");
			}
			break;
		case TouchDirection.eLeft:
			{
				showTip("Left");
			}
			break;
		case TouchDirection.eRight:
			{
				showTip("Right");
			}
			break;
		}
		bIsTutorial = true;
	}


	public void BullTip (TouchDirection dir, float duration)
	{
		//减慢游戏;
		Time.timeScale = 0.1f;
		// With timeScale at 0.1, the scaled Invoke in CommonTutorial fires after ten times the
		// duration in real time, so 1 second becomes 10. CommCloseUI restores timeScale to 1.
		GamePlayer.SharedInstance.IsGuidingBullJump = true;

		CommonTutorial(dir, duration);
	}


	public void CommCloseUI ()
	{
		// Restores normal speed and moves the arrow back to the local origin for the next tip.
		Time.timeScale = 1f;
		gameObject.SetActive(false);
		bIsTutorial = false;
		ArrowSpr.gameObject.transform.localPosition = Vector3.zero;
	}
}
