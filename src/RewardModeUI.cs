/*
 * Shows a reward popup for one character found by id. It fills the role grid and sets a title
 * ending in the character's name in yellow NGUI colour markup, and the close button hides it. An
 * unknown id is logged and the popup is not opened.
 */
using UnityEngine;


public class RewardModeUI : MonoBehaviour
{
    public UILabel mTitleLabel = null;
    public GameObject mCloseBtn = null;
    public RoleGrid mRoleGrid = null;

    void Start()
    {
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
    }

    private void OnCloseBtn(GameObject go)
    {
        CloseRewardModeUI();
    }

    public void OpenRewardModeUI(int characterID)
    {
        CharacterStats rewardCharacter = GameProfile.SharedInstance.GetActiveCharacterForID(characterID);
        if (rewardCharacter == null)
        {
            Debug.LogError("not find charID = " + characterID);
            return;
        }
        gameObject.SetActive(true);
        mRoleGrid.UpdataRoleGrid(rewardCharacter, 0);

        mTitleLabel.text = "恭喜获得[ffff00]" + rewardCharacter.displayName;
    }

    private void CloseRewardModeUI()
    {
        gameObject.SetActive(false);
    }
}
