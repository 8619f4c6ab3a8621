/*
 * Game mode picker gated by the player's highest GameType. OpenPlayModelSelectUI shows the panel
 * and copies nHighestGameType into mHighGameType. That value drives the lock icons, the button
 * enabled states and each click handler's early return. A mode counts as unlocked once the highest
 * type is at or above it in enum order.
 */
using UnityEngine;

public class PlayModelSelectUI : MonoBehaviour {
    public GameObject mCloseBtn;

    public GameObject mNomalModelBtn;
    public GameObject mFastModelBtn;
    public GameObject mDiffModelBtn;
    public GameObject mFastLockObj;
    public GameObject mDiffLockObj;
    public UILabel mFastConditionLabel;
    public UILabel mDiffConditionLabel;

    /// <summary>
    /// Set only in UpdataModelSelectUI; clicks before the first open compare against the enum's
    /// default value.
    /// </summary>
    private GameType mHighGameType;
	
	void Start () 
	{
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;

        UIEventListener.Get(mNomalModelBtn).onClick += OnClickNomalModelBtn;
        UIEventListener.Get(mFastModelBtn).onClick += OnClickFastModelBtn;
        UIEventListener.Get(mDiffModelBtn).onClick += OnClickDiffModelBtn;
	}


    void OnClickCloseBtn(GameObject go)
    {
        ClosePlayModelSelectUI();
    }

    void OnClickNomalModelBtn(GameObject go)
    {
        // Each mode handler returns without closing the panel while its mode is still locked.
        if (mHighGameType < GameType.GameType_Nomal)
            return;

        ClosePlayModelSelectUI();
        Debug.LogError("UI +++++++++++++++++++++ Level to Play: OnClickNomalModelBtn");
        // Only the normal mode resets level state and sets endless play; the fast and diff
        // handlers only close the panel.
        GameLevelMgr.SharedInstance.ResetState();
        GameController.SharedInstance.mPlayGameMode = ePlayGameMode.ePlayGameMode_Endless;

    }

    void OnClickFastModelBtn(GameObject go)
    {
        if (mHighGameType < GameType.GameType_Fast)
            return;

        ClosePlayModelSelectUI();
    }

    void OnClickDiffModelBtn(GameObject go)
    {
        if (mHighGameType < GameType.GameType_Diff)
            return;

        ClosePlayModelSelectUI();
    }

    void UpdataModelSelectUI()
    {
        PlayerStats playerStats = GameProfile.SharedInstance.Player;
        if (playerStats != null)
        {
            mHighGameType = playerStats.nHighestGameType;

            // Locks and buttons follow the highest type on every refresh. Condition labels are set only
            // when the highest type equals Normal; for any other value, the labels keep their current state.
            NGUITools.SetActive(mFastLockObj, mHighGameType < GameType.GameType_Fast);
            NGUITools.SetActive(mDiffLockObj, mHighGameType < GameType.GameType_Diff);
            mFastModelBtn.GetComponent<UIImageButton>().isEnabled = mHighGameType >= GameType.GameType_Fast;
            mDiffModelBtn.GetComponent<UIImageButton>().isEnabled = mHighGameType >= GameType.GameType_Diff;
            if (mHighGameType == GameType.GameType_Nomal)
            {

                ModelUnLockConditionData fastModelData = null;
                if (LoadConfigMgr.Instance.mDicModelUnLockConditionData.TryGetValue((int)GameType.GameType_Fast, out fastModelData))
                {
                    // Concatenating with string.Empty turns a null condition into an empty string.
                    mFastConditionLabel.text = string.Empty + fastModelData.strModelLockCondition;
                }
                else
                {
                    // With no config entry for the mode, the label is cleared.
                    mFastConditionLabel.text = string.Empty;
                }

                ModelUnLockConditionData diffModelData = null;
                if (LoadConfigMgr.Instance.mDicModelUnLockConditionData.TryGetValue((int)GameType.GameType_Diff, out diffModelData))
                {
                    mDiffConditionLabel.text = string.Empty + diffModelData.strModelLockCondition;
                }
                else
                {
                    mDiffConditionLabel.text = string.Empty;
                }
            }
        }
    }


    public void OpenPlayModelSelectUI()
    {
        NGUITools.SetActive(this.gameObject, true);
        UpdataModelSelectUI();
    }

    public void ClosePlayModelSelectUI()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
