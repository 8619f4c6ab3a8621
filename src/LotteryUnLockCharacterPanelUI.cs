/*
 * Shows the profile's first character in the panel. Start records that character's id. If no body
 * exists yet, it loads the model under mRoleRoot, puts it on the panel's layer and cross-fades
 * into the run animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryUnLockCharacterPanelUI : MonoBehaviour {
    private int mRoleID;

    [SerializeField]
    GameObject mRoleRoot;
	private GameObject mBody;
    public int RoleID
    {
        get
        {
            return mRoleID;
        }
    }

    // Use this for initialization
	void Start () 
    {
        List<CharacterStats> characters = GameProfile.SharedInstance.Characters;
        // Throws if the profile has no characters.
        mRoleID = characters[0].characterId;
         if(mBody == null)
        {
			string path = characters[0].strPath;
			mBody = AssetMgr.Instance.AddChlidTrans(mRoleRoot.transform, path, eAssetType.eAssetType_Character);
			// Moves the loaded model onto this panel's layer so it is drawn together with the
			// panel.
			NGUITools.SetLayer(mBody, this.gameObject.layer);
			string name = StringAnimation.sharedInstance.GetAnimationName(GamePlayer.AnimType.kMyRun, GamePlayer.eWeaponType.eWeaponType_One);
			mBody.GetComponent<Animation>().CrossFade(name, 0.3f);
			// A fixed scale, a 180-degree turn about Y and a fixed offset place the model inside
			// the panel.
			mBody.transform.localScale = new Vector3(400,400,400);
			mBody.transform.localRotation = Quaternion.Euler(0,180,0);
			mBody.transform.localPosition = new Vector3(0,-130,-30);
        }      
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
