/*
 * Loads the main dialog through UIDialogMgr the first time Instance is read, then passes open and
 * close on to its WndMainUI. Both do nothing when that reference is unset.
 */
using UnityEngine;


/*
  
  简单的主界面的调节地方；主界面控制器

*/

public class WndMainUIMgr : MonoBehaviour 
{    
    static WndMainUIMgr instance = null;
    public static WndMainUIMgr Instance
    {
        get
        {
            if(instance == null)
            {
				GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WndMainMgr);
                instance = obj.GetComponent<WndMainUIMgr>();
            }
            return instance;
        }
    }

    public WndMainUI mWndMainUI;	//主界面UI
    
    /// <summary>
    /// 开启主界面
    /// </summary>
    public void OpenWndMainUI()
    {
        // The null check lets callers open the screen safely before the panel reference is
        // assigned.
        if (mWndMainUI != null)
            mWndMainUI.OpenWndMainUI();        
    }

    /// <summary>
    /// 关闭主界面
    /// </summary>
    public void CloseWndMainUI()
    {
        if (mWndMainUI != null)
            mWndMainUI.CloseWndMainUI();
    }
}
