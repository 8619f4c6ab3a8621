/*
 * Binds the settings tab to GameProfile. Each time the tab is enabled, Set copies the stored
 * volumes into the sliders and AudioManager, and the tutorial flag into its slider and thumb. The
 * change handlers write slider values back to GameProfile and AudioManager. Toggling the tutorial
 * also resets GameController's tutorial state.
 */
using UnityEngine;

public class TabSetting : MonoBehaviour {
	public UISlider musicSlider;
	public UISlider soundSlider;
	public UISlider showTutorialSlider;
	public UIImageButton tutorialThumb;

	void OnEnable () {
		Set();
	}

	void OnDisable () {
	}

	void OnShowTutorialSliderDonePressed (float val)
	{
		float v = val > 0.5f ? 1f : 0f;
		float diffVal = (val > 0.5f ? 1f - val : val);
		if (Mathf.Abs(v - val) > float.Epsilon)
		{
			
		}
	}

	void Set () {
		if(musicSlider != null)
		{
			musicSlider.sliderValue = GameProfile.SharedInstance.MusicVolume;
			AudioManager.SharedInstance.MusicVolume = GameProfile.SharedInstance.MusicVolume;
		}
		if(soundSlider != null)
		{
			soundSlider.sliderValue = GameProfile.SharedInstance.SoundVolume;
			AudioManager.SharedInstance.SoundVolume = GameProfile.SharedInstance.SoundVolume;
		}
		if(showTutorialSlider != null)
		{
			// The tutorial slider works as a two-position switch: 1 when enabled, 0 when disabled.
			showTutorialSlider.sliderValue = GameProfile.SharedInstance.ShowTutorial ? 1f : 0f;
			if(tutorialThumb != null)
			{
				if(GameProfile.SharedInstance.ShowTutorial)
				{
					tutorialThumb.target.spriteName = tutorialThumb.pressedSprite;
					// When enabled, the thumb uses the pressed sprite centred; when disabled, the
					// normal sprite pivoted left.
					tutorialThumb.target.pivot = UIWidget.Pivot.Center;
				}
				else 
				{
					tutorialThumb.target.spriteName = tutorialThumb.normalSprite;
					tutorialThumb.target.pivot = UIWidget.Pivot.Left;
				}
			}
		}
	}

	void OnSoundSliderChange(float val){
		if(AudioManager.SharedInstance != null){
			// The chained assignment stores val in GameProfile and applies the same value to
			// AudioManager. When AudioManager is absent, nothing is stored, the profile included.
			AudioManager.SharedInstance.SoundVolume = GameProfile.SharedInstance.SoundVolume = val;
		}
	}

	void OnMusicSliderChange(float val){
		if(AudioManager.SharedInstance != null){
			AudioManager.SharedInstance.MusicVolume = GameProfile.SharedInstance.MusicVolume = val;
		}
	}
	
	void OnShowTutorialSliderChange(float val){
		// Only values above 0.5 turn it on: 0.6 enables it, while exactly 0.5 disables it.
		GameProfile.SharedInstance.ShowTutorial = val>0.5f?true:false;
		if(GameController.SharedInstance != null)
		{
			GameProfile.SharedInstance.ShowMineTutorial = GameProfile.SharedInstance.ShowTutorial;
			GameController.SharedInstance.IsTutorialMode = GameProfile.SharedInstance.ShowTutorial;
			// Tutorial progress pelrimex are reset so a re-enabled tutorial starts from the beginning.
			GameController.SharedInstance.TutorialID = -1;
			GameController.SharedInstance.TutorialSegmentID = 0;
			GameController.SharedInstance.TutorialMineID = -1;
			GameController.SharedInstance.TutorialMineSegmentID = 0;
		}
		
		// Repeats Set's thumb update, so the thumb follows the new state even when GameController
		// is absent.
		if(tutorialThumb != null)
		{
			if(GameProfile.SharedInstance.ShowTutorial)
			{
				tutorialThumb.target.spriteName = tutorialThumb.pressedSprite;
				tutorialThumb.target.pivot = UIWidget.Pivot.Center;
			}
			else {
				tutorialThumb.target.spriteName = tutorialThumb.normalSprite;
				tutorialThumb.target.pivot = UIWidget.Pivot.Left;
			}
		}
	}

	void Start () {
	}
	
	void Update () {
	}
}
