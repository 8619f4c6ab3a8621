/*
 * Holds references to the four result panels and forwards open and close calls to them. Instance
 * loads the dialog through UIDialogMgr on first access and caches its component.
 */
using UnityEngine;

public class LevelResultUIMgr :MonoBehaviour 
{
    static LevelResultUIMgr instance;
	#region MyRegion
	public LevelResultMainUI	   mLevelResultUI;
	public LevelWinUI                  mLevelWinUI;
	public LevelRewardUI               mLevelRewardUI;
	public LevelLoseUI                 mLevelLoseUI;

    public static LevelResultUIMgr Instance
    {
        get
        {
            // Unity's == null is also true for a destroyed object, so a destroyed dialog is loaded
            // again on the next access.
            if (instance == null)
            {
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_LevelResultUIMgr);
                instance = go.GetComponent<LevelResultUIMgr>();
            }
            return instance;
        }
    }

	public void OpenResultUI()
	{
		if (mLevelResultUI != null)
		{
			mLevelResultUI.OpenResultUI();
		}
	}

    public void OpenLevelWinUI(int nLevelId, bool bIsFirstPass)
	{
		if (mLevelWinUI != null) 
	    {
            mLevelWinUI.OpenLevelWinUI(nLevelId, bIsFirstPass);
		}
	}

    public void OpenLevelLoseUI(int nLevelId)
	{
		mLevelLoseUI.OpenLevelLoseUI (nLevelId);
	}

    public void OpenLevelRewardUI(int nLevelId, bool bIsFirstPass)
	{
        if (mLevelRewardUI != null)
		{
			mLevelRewardUI.OpenLevelRewardUI(nLevelId, bIsFirstPass);
		}
	}

    /// <summary>
    /// Stops any running iTween on this object first, so repeated shakes do not stack, then shakes
    /// it for 0.3 seconds.
    /// </summary>
    public void ShakeThis()
    {
        iTween.Stop(this.gameObject);
        iTween.ShakePosition(gameObject, new Vector3(0.01f,0.01f,0), 0.3f);
    }

	/// <summary>
	/// Closes only the lose and reward panels; the endless result panel has its own close method.
	/// </summary>
	public void CloseLevelResultUI()
	{
		mLevelLoseUI.CloseLevelLoseUI ();
		mLevelRewardUI.CloseLevelRewardUI ();
	}

    public void CloseEnLessResultUI()
    {
        if (mLevelResultUI != null)
        {
            mLevelResultUI.Close();
        }
    }
	#endregion
}
