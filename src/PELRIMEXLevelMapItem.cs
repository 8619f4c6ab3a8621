/*
 * A button on the level map for one numbered level. SetLevelNo stores the number used to build the
 * level ID when clicked. SetStars and ShowStar set the three star sprites and whether the button
 * responds.
 */
using UnityEngine;

public class PELRIMEXLevelMapItem : MonoBehaviour 
{
	public UIButton mBackBtn;
	public UILabel mLevelNoText;
	/// <summary>
	/// Set by SetLevelNo; it is 0 until then, so a click before that builds the ID one below the
	/// first level.
	/// </summary>
	int mLevelNo=0;
	public UISprite[] mSpriteStar = new UISprite[3];
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get (mBackBtn.gameObject).onClick += OnClickItem;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClickItem(GameObject go)
	{
		// Removes the item's own UIPanel component on click, if there is one.
		UIPanel itemPanel = this.GetComponent<UIPanel>();
		if(itemPanel != null)
		{
			Destroy(itemPanel);
		}
		// Level pelrimex are consecutive from 300001: level 1 maps to 300001 and level 5 to 300005.
		int levelId = 300001 + mLevelNo - 1;
		GameLevelMgr.SharedInstance.LevelToPlay = levelId;
		LevelStats statsOrcture = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);
		// The choose-level window opens only for an open level; otherwise an error with the ID is
		// logged.
		if (GameLevelMgr.SharedInstance.IsLevelOpen (GameLevelMgr.SharedInstance.LevelToPlay)) {
			WorldMapUIMgr.Instance.OpenChooseLevelUI();
		}
		else
			Debug.LogError("Level Not Open !! LevelID == " + levelId);
	}

	public void SetLevelNo(int no)
	{
		mLevelNo = no;
		mLevelNoText.text = no.ToString ();
	}

	public void SetStars(bool IsOpen,int nStar)
	{
		if (IsOpen) {
			mBackBtn.isEnabled = true;
		} else {
			mBackBtn.isEnabled = false;
		}
		// No stars earned: all stars are gray and shown only for an open level.
		if (nStar == 0) {
			for (int i = 0; i < mSpriteStar.Length; i++) {
				if (IsOpen) {
					mSpriteStar [i].gameObject.SetActive (true);
				} else {
					mSpriteStar [i].gameObject.SetActive (false);
				}
				mSpriteStar[i].spriteName = "starGray";
			}

			return;
		}
		// Example: nStar 2 with three sprites gives yellow, yellow, gray, all visible.
		int nYellow = 0;
		for (int i = 0; i < nStar; i++) {
			mSpriteStar [i].spriteName = "starYellow";
			mSpriteStar [i].gameObject.SetActive (true);
			nYellow ++;
		}
		for (int i = nYellow; i < mSpriteStar.Length; i++) {
			mSpriteStar [i].spriteName = "starGray";
			mSpriteStar [i].gameObject.SetActive (true);
		}
	}
	
	public void ShowStar(bool bIsShow,bool bIsGray,Material btnMat)
	{
		// Hiding ignores bIsGray; when shown, every star gets the same color.
		if (!bIsShow) {
			for (int i = 0; i < mSpriteStar.Length; i++) {
				mSpriteStar[i].gameObject.SetActive(false);
			}
		} else {
			for(int i=0;i<mSpriteStar.Length;i++)
			{
				if(bIsGray)
					mSpriteStar[i].spriteName = "starGray";
				else
					mSpriteStar[i].spriteName = "starYellow";
				mSpriteStar[i].gameObject.SetActive(true);
			}
		}
	}

	

}
