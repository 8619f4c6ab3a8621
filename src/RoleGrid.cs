using UnityEngine;

public class RoleGrid : MonoBehaviour 
{
    /// <summary>
    /// Starts at 0, so a first call with character id 0 takes the same-id branch and loads no body.
    /// </summary>
    private int mRoleID;
    private int mThemeId = 0;
    public Animation mAnimationRole;

    private GameObject mBody;
    private CharacterThemeMeshs mThemeMeshs;

    public int RoleID
    {
        get
        {
            return mRoleID;
        }
    }

    public void OpenRoleGrid()
    {        
        NGUITools.SetActive(this.gameObject, true);
    }

    /// <summary>
    /// Loads the body for a new character id, or only re-themes the existing body when the id is
    /// unchanged, then plays idle.
    /// </summary>
    public void UpdataRoleGrid(CharacterStats characterState, int themeId, bool isDestroyBody = true, bool isUI = true)
    {
        if(mRoleID == characterState.characterId)
        {
            // For the same character, the theme is applied only if it changed and the body has
            // theme meshes.
            if(themeId != mThemeId && mThemeMeshs != null)
            {
                mThemeMeshs.setCharacterTheme(characterState.characterId,themeId);
            }
        }
        else
        {
            mRoleID = characterState.characterId;
            // With isDestroyBody false and a body present, the old model is kept and only mRoleID
            // changes.
            if(isDestroyBody)
            {
                if(mBody!=null)
                {
                    GameObject.Destroy(mBody);
                }
                mBody = null;
                mThemeMeshs = null;
            }
            if(mBody == null)
            {
                string path = characterState.strPath;
                mBody = AssetMgr.Instance.AddChlidTrans(this.transform, path, eAssetType.eAssetType_Character);
                mAnimationRole = mBody.GetComponentInChildren<Animation>();
                mThemeMeshs = mBody.GetComponent<CharacterThemeMeshs>();
                if(mThemeMeshs!=null)
                {
                    mThemeMeshs.setCharacterTheme(characterState.characterId,themeId);
                }
                // UI bodies take this object's layer; other bodies go to the layer named minecart.
                if(isUI)
                {
                    NGUITools.SetLayer(mBody, this.gameObject.layer);
                }
                else
                {
                    int layer = LayerMask.NameToLayer("minecart");
                    NGUITools.SetLayer(mBody, layer);
                }
            }
        }

        mThemeId = themeId;
        
        PlayAnimation(GamePlayer.AnimType.kMyIdle);
    }

    public void PlayAnimation(GamePlayer.AnimType animType, bool isQueue = false)
    {
        // Returns silently when no body has been loaded or the body has no Animation.
        if (mAnimationRole == null)
        {
            return;
        }
        string name = StringAnimation.sharedInstance.GetAnimationName(animType, GamePlayer.eWeaponType.eWeaponType_One);
        // CrossFade blends in over 0.03 s; queued mode starts the clip after the other clips
        // complete.
        if (!isQueue)
        {
            mAnimationRole.CrossFade(name, 0.03f);
        }
        else
        {
            mAnimationRole.PlayQueued(name, QueueMode.CompleteOthers);            
        }
    }

    public void CloseGrid()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
