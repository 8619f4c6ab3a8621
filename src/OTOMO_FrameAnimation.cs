/*
 * Plays a sequence of named sprite frames on the object's UISprite, holding each for its own time,
 * then hides the object and calls the finish callback. Start sums all frame times into timeCount
 * and hides the object unless autoPlay is set. Play activates the object, stores the callback and
 * restarts the coroutine. The coroutine advances the shared index field and sets it back to 0
 * after the last frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class Frame
{
	public string frameName;
	public float time;
}
/// <summary>
/// 序列帧播放
/// </summary>
public class FrameAnimation : MonoBehaviour
{
	public delegate void On_Finish(FrameAnimation fa);

	/**
	 * @brief 图片序列,依次播放列表中的图片
	 */
	public Frame[] frame;

	private int index = 0;
	/**
	 * @brief 游戏一开始是否自动播放
	 */
	public bool autoPlay = false;
	public bool playOnEnable = false;
	private UISprite sprite;
	//每轮动画播放的时间
	public float timeCount = 0;
	// Use this for initialization

	//动画播完的一次回调
	public On_Finish onFinish = null;


	void Start ()
	{
		sprite = GetComponent<UISprite> ();
		
		if (null == sprite) {
			Debug.LogError ("FrameAnimation 依赖 UISprite!");
		}
		
		if (!autoPlay) {
			NGUITools.SetActive (gameObject, false);
		}
		
		foreach (Frame item in frame) {
			timeCount += item.time;
		}
	}

	void OnEnable()
	{
		if(playOnEnable)
		{
			Play(null);
		}
	}
	/**
	 * @brief 播放图片序列[次数尚未限制,游戏中请手动关闭,否则会不停地播放]
	 */
	public void Play (On_Finish onFinish)
	{
		NGUITools.SetActive (gameObject, true);
		this.onFinish = onFinish;
		// StopAllCoroutines keeps a single playback running. index is not reset here, so calling
		// Play mid-sequence continues from the current frame.
		StopAllCoroutines ();
		StartCoroutine (PlayNextFrame ());
	}
	
	IEnumerator PlayNextFrame ()
	{
		while (index < frame.Length) {
			if (null != sprite) {
				sprite.spriteName = frame [index].frameName;
				sprite.MakePixelPerfect ();
			}
			
			yield return new WaitForSeconds (frame [index].time);
			
			index++;
		}
		
		NGUITools.SetActive (gameObject, false);
		
		index = 0;

		//播放完成，触发回调
		if (onFinish != null)
		{
			onFinish(this);
		}
	}
}
