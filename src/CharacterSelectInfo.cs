/*
 * Shows one character's buy and select state inside a carousel slot. UpdateCharacterSelectInfo
 * stores the character and toggles three button groups, and the select and buy buttons act on that
 * stored character. Selecting makes it the player's active character, saves the profile and
 * refreshes the same slot. A successful purchase goes through the same select path.
 */
using UnityEngine;

public class CharacterSelectInfo : MonoBehaviour 
{
    [SerializeField]
    RoleGrid mRoleGrid;

    [SerializeField]
    GameObject mBuy;
    [SerializeField]
    GameObject mSelectObject;
    [SerializeField]
    GameObject mSelected;
    [SerializeField]
    UILabel mCurrentSelectedCharacter;

    [SerializeField]
    GameObject mSelectButton;
    [SerializeField]
    GameObject mBuyButton;

    /// <summary>
    /// Set by UpdateCharacterSelectInfo; while it is null, the select button does nothing.
    /// </summary>
    CharacterStats currentCharStats = null;

    void Awake()
    {
        UIEventListener.Get(mSelectButton).onClick += OnClickSelectButton;
        UIEventListener.Get(mBuyButton).onClick += OnClickBuyButton;
    }

    void OnClickBuyButton ( GameObject go )
    {
        // The same handler is passed for both failure callbacks.
        RolePurchaseUtil.Instance.unlockCharacter(currentCharStats, OnBuySuccess, OnBuyFail, OnBuyFail);
    }

    void OnBuySuccess()
    {
        OnClickSelectButton(null);
    }   

    void OnBuyFail()
    {
    }

    void OnClickSelectButton ( GameObject go )
    {
        if(currentCharStats != null)
        {
            // A character that is neither unlocked nor limited cannot be made active from here.
            if( currentCharStats.unlocked || currentCharStats.limited)
            {
                GameProfile.SharedInstance.Player.activePlayerCharacter = currentCharStats.characterId;
                CharacterListNetWork.Instance.UpdateCharacterListWithNameTag();
                // The profile is saved after the active character changes. The refresh below then
                // shows the selected marker in place of the select button.
                GameProfile.SharedInstance.Serialize();
                UpdateCharacterSelectInfo( currentCharStats );
            }
        }
    }

    public void Open()
    {
        NGUITools.SetActive( this.gameObject, true);
    }

    public void CloseUI()
    {

        UpdateButtonState(false, false, false);
    }

    public void Close()
    {
        NGUITools.SetActive( this.gameObject, false);
    }

    public void PlayAnimation( GamePlayer.AnimType aniType )
    {
        mRoleGrid.PlayAnimation(aniType);
    }

    public void UpdateRoleModel ( CharacterStats charStats )
    {
        mRoleGrid.UpdataRoleGrid( charStats, 0, true, true);
    }

    public void UpdateCharacterSelectInfo( CharacterStats charStats)
    {
        currentCharStats = charStats;
        // Unlocked and limited characters are handled the same way: the selected marker if the
        // character is active, the select button otherwise. Any other character shows only the buy
        // group and leaves the label text as it was.
        bool selected = (GameProfile.SharedInstance.Player.activePlayerCharacter == charStats.characterId);
        if( charStats.unlocked )
        {
            UpdateButtonState( false, selected, !selected );
            mCurrentSelectedCharacter.text = "当前角色："+charStats.displayName;
        }
        else if( charStats.limited)
        {
            UpdateButtonState( false, selected, !selected );
            mCurrentSelectedCharacter.text = "当前角色："+charStats.displayName;
        }
        else
        {
            UpdateButtonState(true, false, false);
        }
    }

    /// <summary>
    /// Each group is toggled on its own; CloseUI passes all false to hide every button while the
    /// slot stays active.
    /// </summary>
    void UpdateButtonState( bool buy, bool selected, bool selectButton )
    {
        NGUITools.SetActive(mBuy, buy);
        NGUITools.SetActive(mSelected, selected);
        NGUITools.SetActive(mSelectObject, selectButton);
    }
}
