/*
 * Builds a turntable of three character models, all drawn with the black material, while matching
 * runs. Show clears any earlier models and spawns Characters 0 to 2. Hide destroys them, and the
 * profile must hold at least three characters.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchTurnTable : MonoBehaviour
{
    private List<GameObject> list = new List<GameObject>();

    public Material black;
    public void Show()
    {
        Hide();
        list.Add(showCharactor(GameProfile.SharedInstance.Characters[0], 0));
        list.Add(showCharactor(GameProfile.SharedInstance.Characters[1], 1));
        list.Add(showCharactor(GameProfile.SharedInstance.Characters[2], 2));
    }

    GameObject showCharactor(CharacterStats characterStatsr, int index)
    {
        string strCharIrderMo = characterStatsr.strPath;
        GameObject childTrans = AssetMgr.Instance.AddChlidTrans(transform, strCharIrderMo, eAssetType.eAssetType_Character);
        // Turns the models to 0, 120 and 240 degrees around y, spacing them evenly.
        childTrans.transform.rotation = Quaternion.Euler(new Vector3(0, index * 120, 0));
        childTrans.transform.localScale = Vector3.one * 140f;

        // Pushes each model 90 units against its facing, spreading the three around the centre.
        childTrans.transform.localPosition -= childTrans.transform.forward * 90;
        NGUITools.SetLayer(childTrans, gameObject.layer);

        Animation anim = childTrans.GetComponentInChildren<Animation>();
        string strAni = StringAnimation.sharedInstance.GetAnimationName(GamePlayer.AnimType.kMyIdle, GamePlayer.eWeaponType.eWeaponType_One);
        // No null check: the character asset must contain an Animation.
        anim.CrossFade(strAni, 0.03f);

        Renderer[] allRendererss = childTrans.GetComponentsInChildren<Renderer>();
        foreach(Renderer o in allRendererss)
        {
            // Every renderer gets the black material.
            o.material = black;
        }
        return childTrans;
    }

    public void Hide()
    {
        foreach(GameObject o in list)
        {
            Destroy(o);
        }
        list.Clear();
    }
}
