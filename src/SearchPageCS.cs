/*
 * Drives the PvP match screen. On_StartMatch shows the matching view with the player's info, spins
 * SearchTurnTable and asks PVPLogic to match in Room.cursorRoomId. On_Match fills in the opponent,
 * plays the match effect and then opens the cull panel, whose callbacks hide PkPage and start the
 * game. OnEventCommit takes a result and shows the win, loss or waiting view, or goes back to room
 * selection. The four views share showPage, and the character models live under myCharPos and
 * otherCharPos.
 */
using UnityEngine;
using System.Collections;

public class SearchPageCS : MonoBehaviour
{
    public UILabel tips;

    public GameObject failure;
    public GameObject match;
    public GameObject sucess;
    public GameObject waitResult;

    public UISprite myFaceIcon;
    public UILabel myName;
    public UISprite otherFaceIconPlayUI;

    public UISprite otherFaceIcon;
    public UILabel otherName;

    public UISprite rewardIcon;
    public UILabel rewardNum;
    public UILabel rewardNum2;

    public GameObject backBtn;

    public UILabel waitResultMyScore;

    public UILabel sucessMyScore;
    public UILabel sucessOtherScore;

    public UILabel failureMyScore;
    public UILabel failureOtherScore;

    public string[] tipStr;

    public GameObject myCharPos;
    public GameObject otherCharPos;

    private Animation myAnimationRole;
    private Animation otherAnimationRole;

    public Vector3 otherCharPosNormal;
    public Vector3 otherCharPosSmall;

    public GameObject matchEffect;

    public SearchTurnTable trunTable;

    /// <summary>
    /// Goes through PkPage.Instance, so it loads the panel if needed and makes it the current
    /// dialog.
    /// </summary>
    public static SearchPageCS Instance
    {
        get
        {
            return PkPage.Instance.searchPageCS;
        }
    }

    /// <summary>
    /// Hides all four views and then shows the given one. The back button is hidden only on the
    /// matching view.
    /// </summary>
    void showPage(GameObject page)
    {
        this.gameObject.SetActive(true);

        failure.SetActive(false);
        match.SetActive(false);
        sucess.SetActive(false);
        waitResult.SetActive(false);

        page.SetActive(true);
        backBtn.SetActive(!match.Equals(page));
    }

    void OnEnable()
    {
        // Pauses the game every time this page becomes active.
        GameController.SharedInstance.IsPaused = true;
    }

    public void On_StartMatch()
    {
        // tipStr needs at least three entries: index 0 for matching, 1 for waiting and 2 for
        // matched.
        tips.text = tipStr[0];

        showPage(match);

        ShowMyInfo();
       

        otherFaceIcon.spriteName = "Face0";
        otherName.text = string.Empty;

        otherCharPos.transform.localScale = Vector3.one;
        otherCharPos.transform.localPosition = otherCharPosNormal;
        // A null character only removes the previous opponent model and returns null, so PlayAni
        // skips the opponent until ShowOtherInfo spawns one.
        otherAnimationRole = showCharactor(null, otherCharPos, 0);

        trunTable.Show();

        ISingleton<PVPLogic>.Instance.MatchGame(Room.cursorRoomId, On_Match);
    }

    public void ShowMyInfo()
    {
        myFaceIcon.spriteName = SetNamePage.GetSpriteNameByIconId(ISingleton<PVPLocalData>.Instance.AccountData.icon);
        string name = ISingleton<PVPLocalData>.Instance.AccountData.nickname;
        // Names longer than 7 characters are cut, e.g. "abcdefghij" becomes "abcdefg...".
        if (name.Length > 7)
        {
            name = name.Substring(0, 7) + "...";
        }
        myName.text = name;

        PVPSceneConfigData roomConfig;
        // Rewards update only when the room id is in the config. Otherwise the labels keep their
        // old text.
        if (LoadConfigMgr.Instance.mPVPSceneConfigData.TryGetValue(Room.cursorRoomId, out roomConfig))
        {
            if (roomConfig.type == 1)
            {
                rewardIcon.spriteName = "1001";
            }
            else
            {
                rewardIcon.spriteName = "1002";
            }

            rewardNum.text = roomConfig.reward_count.ToString();
            rewardNum2.text = roomConfig.reward_pointscore.ToString();
        }

        myAnimationRole = showCharactor(GameProfile.SharedInstance.GetActiveCharacter(), myCharPos, CharacterThemeData.Instance.currentThemeId);
    }

    /// <summary>
    /// Same as the result overload below: both also set the play UI's opponent icon and shrink the
    /// opponent to 0.6 scale.
    /// </summary>
    public void ShowOtherInfo(PvpMatchData info)
    {
        string spriteName = SetNamePage.GetSpriteNameByIconId(info.enemy_icon);
        otherFaceIcon.spriteName = spriteName;

		otherFaceIconPlayUI.spriteName = spriteName;
        string name = info.enemy_name;
        if (name.Length > 7)
        {
            name = name.Substring(0, 7) + "...";
        }
        otherName.text = name;

        otherAnimationRole = showCharactor(GameProfile.SharedInstance.GetActiveCharacterForID(info.enemy_roleid), otherCharPos, info.enemy_themeid);        
        otherCharPos.transform.localScale =  Vector3.one * 0.6f;
    }

    public void ShowOtherInfo(PvpResultData info)
    {
        string spriteName = SetNamePage.GetSpriteNameByIconId(info.enemy_icon);
        otherFaceIcon.spriteName = spriteName;

        otherFaceIconPlayUI.spriteName = spriteName;
        string name = info.enemy_name;
        if (name.Length > 7)
        {
            name = name.Substring(0, 7) + "...";
        }
        otherName.text = name;

        otherAnimationRole = showCharactor(GameProfile.SharedInstance.GetActiveCharacterForID(info.enemy_roleid), otherCharPos, info.enemy_themeid);
        otherCharPos.transform.localScale = Vector3.one * 0.6f;
    }

    public void OnEventCommit(PvpResultData info)
    {
        // The panel is shown, closing the play UI, before the result view is chosen.
        PkPage.Instance.Show(true);
        // Status 0 and 2 both show the win view, 1 the loss view, 3 waiting, and 4 gives up. Other
        // values only show the panel.
        switch (info.status)
        {
            case 0:
                On_Sucess(info);
                break;
            case 1:
                On_Failure(info);
                break;
            case 2:
                On_Sucess(info);
                break;
            case 3:
                On_WaitResult(info);
                break;
            case 4:
                On_GiveUp(info);
                break;
        }
    }

    public void On_WaitResult(PvpResultData info)
    {
        showPage(waitResult);
        waitResultMyScore.text = info.score.ToString();
        tips.text = tipStr[1];

        PlayAni(myAnimationRole, GamePlayer.AnimType.kMyRunWinEnd);
        PlayAni(otherAnimationRole, GamePlayer.AnimType.kMyRun);
    }

    public void On_GiveUp(PvpResultData info)
    {
        // Giving up returns to the room list, which also requests the current integral.
        PkPage.Instance.ToSelectRoomPage();
    }

    public void On_Sucess(PvpResultData info)
    {
        showPage(sucess);
        sucessMyScore.text = info.score.ToString();
        sucessOtherScore.text = info.enemy_score.ToString();
        tips.text = string.Empty;

        // Result views shrink the opponent and move it to otherCharPosSmall. The waiting view
        // leaves it in place.
        otherCharPos.transform.localScale = Vector3.one * 0.6f;
        otherCharPos.transform.localPosition = otherCharPosSmall;

        PlayAni(myAnimationRole, GamePlayer.AnimType.kMyRunWinEnd);
        PlayAni(otherAnimationRole, GamePlayer.AnimType.kMyRunLoseEnd);
    }

    public void On_Failure(PvpResultData info)
    {
        showPage(failure);
        failureMyScore.text = info.score.ToString();
        failureOtherScore.text = info.enemy_score.ToString();
        tips.text = string.Empty;

        otherCharPos.transform.localScale = Vector3.one * 0.6f;
        otherCharPos.transform.localPosition = otherCharPosSmall;

        PlayAni(myAnimationRole, GamePlayer.AnimType.kMyRunLoseEnd);
        PlayAni(otherAnimationRole, GamePlayer.AnimType.kMyRunWinEnd);
    }

    public void On_Match(PvpMatchData info)
    {
        trunTable.Hide();
        tips.text = tipStr[2];
        ShowOtherInfo(info);
        // The delay only starts while the page is active in the hierarchy. Otherwise neither the
        // match effect nor the cull panel starts.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(delayStart());
        }
    }

    IEnumerator delayStart()
    {
        NGUITools.SetActive(matchEffect, true);

        FrameAnimation fa = matchEffect.GetComponent<FrameAnimation>();

        // Waits for the effect's timeCount seconds before moving on.
        yield return new WaitForSeconds(fa.timeCount);
		
		GamePlayer.SharedInstance.mIsPVP = true;
        // The first callback starts the game and the second hides the panel.
        PELRIMEXCullPanelMgr.Instance.OpenPELRIMEXCullPanelUI(CullPanelSuccess, WaitCullPanelSuccess);
    }

    void WaitCullPanelSuccess()
    {
        PkPage.Instance.Show(false);
    }

    void CullPanelSuccess()
    {
        ISingleton<PVPLogic>.Instance.StartGame();
    }

    void Back()
    {
        PkPage.Instance.ToSelectRoomPage();
    }


    Animation showCharactor(CharacterStats characterStats, GameObject par, int themeid)
    {
        // Child 0 of par is kept and only child 1 is destroyed, so par is expected to hold one
        // fixed child plus at most one model.
        if (par.transform.childCount > 1)
        {
            Destroy(par.transform.GetChild(1).gameObject);
        }

        if(characterStats == null)
        {
            return null;
        }

        string strCharIrderMo = characterStats.strPath;
        GameObject childTrans = AssetMgr.Instance.AddChlidTrans(par.transform, strCharIrderMo, eAssetType.eAssetType_Character);
        childTrans.transform.localScale = Vector3.one * 240f;

        CharacterThemeMeshs roleTheme = childTrans.GetComponent<CharacterThemeMeshs>();

		if(roleTheme != null)
		{
			roleTheme.setCharacterTheme(characterStats.characterId, themeid);
		}

        // Puts the model on this page's layer, like the rest of the page.
        NGUITools.SetLayer(childTrans, this.gameObject.layer);

        Animation anim = childTrans.GetComponentInChildren<Animation>();
        PlayAni(anim, GamePlayer.AnimType.kMyPvP_VS);
        return anim;
    }

    void PlayAni(Animation anim, GamePlayer.AnimType type)
    {
        if (null == anim)
        {
            return;
        }
        // The animation name is looked up for weapon type One, then looped with a 0.03 second
        // crossfade.
        string strAni = StringAnimation.sharedInstance.GetAnimationName(type, GamePlayer.eWeaponType.eWeaponType_One);
        anim.wrapMode = WrapMode.Loop;
        anim.CrossFade(strAni, 0.03f);
    }
}
