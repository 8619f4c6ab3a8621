using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lazily loaded dialog holding the mail window; forwards calls only when the window reference is
/// set.
/// </summary>
public class EmailUIMgr : MonoBehaviour
{
    static EmailUIMgr instance;
    public EmailMainUI EmailUI = null;

    public static EmailUIMgr Instance
    {
        get
        {
            // The first access loads the dialog; later accesses reuse the cached component.
            if (instance == null)
            {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_EmailUI);
                instance = obj.GetComponent<EmailUIMgr>();
            }
            return instance;
        }
    }

    public void OpenEmailMainUI()
    {
        if (EmailUI != null)
        {
            EmailUI.OpenEmailUI();
        }
    }

    /// <summary>
    /// The receive callback of a mail: the window grants and shows the prizes.
    /// </summary>
    public void GetAward(List<MailReward> info)
    {
        if (EmailUI != null)
        {
            EmailUI.GetAward(info);
        }
    }
}
