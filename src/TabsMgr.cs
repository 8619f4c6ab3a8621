/*
 * Runs a tab strip in which each tab Transform has children named TitleLabel, LightBackground and
 * ContentShow. Start subscribes every tab to OnClickTabBtn and selects the first one. Selecting a
 * tab hides those children on all tabs, then shows the clicked tab's background and content and
 * copies its title text into ShowTitleLabel.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabsMgr : MonoBehaviour {

	public List<Transform> tabs=new List<Transform>();
	string currentShowTabName;
	public UILabel ShowTitleLabel;

	// Use this for initialization
	void Start () {
		addUIEventListener();
		defaultShow();
	}
	public void defaultShow(){
		// Needs at least one entry in tabs; an empty list throws here.
		OnClickTabBtn(tabs[0].gameObject);
	}
	private void addUIEventListener(){
		foreach(Transform tab in tabs){
			UIEventListener.Get(tab.gameObject).onClick+=OnClickTabBtn;
		}
		ShowContent();
	}
	public void OnClickTabBtn(GameObject go){
		// Everything is hidden first, so only the clicked tab's background and content end up
		// visible.
		ShowContent();
		currentShowTabName=go.name;
		Transform title=go.transform.FindChild("TitleLabel");
		UILabel labelTitle=title.GetComponent<UILabel>();
		ShowTitleLabel.text=labelTitle.text;
		Transform background=go.transform.FindChild("LightBackground");
		NGUITools.SetActive(background.gameObject,true);
		Transform content=go.transform.FindChild("ContentShow");
		NGUITools.SetActive(content.gameObject,true);
		
	}
	
	public void ShowContent(bool show=false){
		foreach(Transform go in tabs){
			Transform title=go.transform.FindChild("TitleLabel");
			NGUITools.SetActive(title.gameObject,show);
			Transform background=go.transform.FindChild("LightBackground");
			NGUITools.SetActive(background.gameObject,show);
			Transform content=go.transform.FindChild("ContentShow");
			NGUITools.SetActive(content.gameObject,show);
		}
	}
	
	/// <summary>
	/// Searches depth-first. It checks for a direct child with the name, then recurses into each
	/// child in order, returning the first match or null.
	/// </summary>
	public GameObject GetChildByName(string name,GameObject go){
		GameObject re=null;
		Transform tran=go.transform.FindChild(name);
		if(tran!=null)
			return tran.gameObject;
		 
		for(int i=0;i<go.transform.childCount;i++){
			tran=go.transform.GetChild(i);
			re=GetChildByName(name,tran.gameObject);
			if(re!=null){
				return re;
			}
		}
		return null;
	}
}
