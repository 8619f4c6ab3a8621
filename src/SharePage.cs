/*
 * Fills the result share page each time it is enabled, showing rank percent, total score, max
 * combo and distance, then rebuilds a looping running model of the active character under
 * myCharPos.
 */
using UnityEngine;

public class SharePage : MonoBehaviour
{
	public UILabel percentLab;
	
	public UILabel scoreLab;
	
	public UILabel comboLab;
	
	public UILabel runLenLab;

    public GameObject myCharPos;

    private GameObject charactor;

    void OnEnable()
    {
        // "{0:f}" is fixed-point with the culture's default decimals, two under the invariant
        // culture; for example, 87.456 shows as 87.46.
        percentLab.text = "超过全宇宙" + string.Format("{0:f}",LevelResultMainUI.Instance.RankPercent) + "%的玩家";
        scoreLab.text = LevelResultMainUI.Instance.toatalScore.ToString();
        comboLab.text = GamePlayer.SharedInstance.MaxComboCount.ToString();
        // Distance is truncated toward zero, so 152.9 shows as 152.
        runLenLab.text = ((int)GameController.SharedInstance.DistanceTraveled).ToString();
        // Destroying the previous model keeps repeated enables from stacking copies.
        if (null != charactor)
        {
            Destroy(charactor);
        }
        showCharactor(GameProfile.SharedInstance.GetActiveCharacter(), myCharPos);
    }

    void showCharactor(CharacterStats characterStats, GameObject par)
    {
        // Only the child at index 1 is removed. Child 0 is kept and children beyond index 1
        // remain.
        if (par.transform.childCount > 1)
        {
            Destroy(par.transform.GetChild(1).gameObject);
        }

        if (characterStats == null)
        {
            return;
        }

        string charPath = characterStats.strPath;

        //实例化角色对象
        charactor = AssetMgr.Instance.AddChlidTrans(par.transform, charPath, eAssetType.eAssetType_Character);
        // The model is scaled up 160 times on every axis to suit the UI's units.
        charactor.transform.localScale = Vector3.one * 160;
        // The model takes this page's layer so it renders with the rest of the page.
        NGUITools.SetLayer(charactor, base.gameObject.layer);
        Animation anim = charactor.GetComponentInChildren<Animation>();
        PlayAni(anim, GamePlayer.AnimType.kMyRun);
    }

    private void PlayAni(Animation anim, GamePlayer.AnimType type)
    {
        if (null == anim)
            return;

        // The animation name is always looked up for weapon type One.
        string aniName = StringAnimation.sharedInstance.GetAnimationName(type, GamePlayer.eWeaponType.eWeaponType_One);

        //设置循环播放
        anim.wrapMode = WrapMode.Loop;
        anim.CrossFade(aniName, 0.03f);
    }
}
