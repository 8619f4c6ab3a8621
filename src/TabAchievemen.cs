/*
 * Switches between a current-achievements root and a completed grid. The two button handlers flip
 * showCurrent and both objects' visibility. They ignore a press on the tab already shown, or one
 * made while either target is unset. Update re-applies both buttons' sprites every frame from
 * showCurrent.
 */
using UnityEngine;

public class TabAchievemen : MonoBehaviour {
	public UIImageButton currentButton;
	public UIImageButton completedButton;
	public Transform currentRoot;
	public UIGrid completedGrid;
	private bool showCurrent=true;
	/// <summary>
	/// Sets only currentRoot's visibility to match showCurrent; completedGrid is left as it is.
	/// </summary>
	void inti(){
		if(currentRoot!=null){
			NGUITools.SetActive(currentRoot.gameObject,showCurrent);
		}
	}

	void OnCurrentButton(){
		if(showCurrent||currentRoot==null||completedGrid==null){
			return;
		}else{
			showCurrent=true;
			NGUITools.SetActive(currentRoot.gameObject,showCurrent);
			NGUITools.SetActive(completedGrid.gameObject,!showCurrent);
		}
	}

	void OnCompletedButton(){
		if(!showCurrent||currentRoot==null||completedGrid==null){
			return;
		}else{
			showCurrent=false;
			NGUITools.SetActive(currentRoot.gameObject,showCurrent);
			NGUITools.SetActive(completedGrid.gameObject,!showCurrent);
		}
	}

	// Update is called once per frame
	void Update () {
		if(currentButton==null||completedButton==null){
			return;
		}else{
			if(showCurrent){
				// Both buttons take their sprite names from currentButton's normal and pressed
				// sprites.
				currentButton.target.spriteName=currentButton.pressedSprite;
				currentButton.target.MakePixelPerfect();
				completedButton.target.spriteName=currentButton.normalSprite;
				completedButton.target.MakePixelPerfect();
			}
			else{
				currentButton.target.spriteName=currentButton.normalSprite;
				currentButton.target.MakePixelPerfect();
				completedButton.target.spriteName=currentButton.pressedSprite;
				completedButton.target.MakePixelPerfect();
			}
		}
	}
}
