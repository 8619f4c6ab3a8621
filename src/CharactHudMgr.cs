// -------------------------------------------
// 血条管理
//--------------------------------------------

using UnityEngine;

/// <summary>
/// Lazily loaded entry point for health bars; every call does nothing when mBloodControlUI is not
/// assigned.
/// </summary>
public class CharactHudMgr : MonoBehaviour
{
    public BloodControlUI mBloodControlUI;
    private static CharactHudMgr instance;
    public static CharactHudMgr Instance{
        get{
            if(instance == null){
                // The first access loads the dialog and caches its CharactHudMgr component; later
                // accesses reuse it.
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndCharactHudMgr);
                instance = obj.GetComponent<CharactHudMgr>();
            }
            return instance;
        }
    }

    public void AppandBloodControlUI(Transform target)
    {
        if (mBloodControlUI != null)
        {
            // The container is activated before the item, so the new bar ends up under an active
            // parent.
            mBloodControlUI.OpenBloodControlUI();
            mBloodControlUI.AppandBloodItem(target);
        }
    }

    public void CloseBloodItemUI(Transform target)
    {
        if (mBloodControlUI != null)
        {
            mBloodControlUI.CloseBloodItem(target);
        }
    }

    public void UpdataBlood(Transform target, float tagetVlaue)
    {
        if (mBloodControlUI != null)
        {
            mBloodControlUI.UpdataTargetBlood(target, tagetVlaue);
        }
    }
}
