/*
 * Loads the customer-service dialog through UIDialogMgr the first time Instance is read and keeps
 * its component; Open shows the window and the close button hides it.
 */
using UnityEngine;

/// <summary>
/// Lazily loaded customer-service window, opened from the main screen and closed by its button.
/// </summary>
public class CustomServiceController : MonoBehaviour
{
    static CustomServiceController instance;
    public GameObject mCloseBtn;

    public static CustomServiceController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_CustomService);
                instance = obj.GetComponent<CustomServiceController>();
            }
            return instance;
        }
    }

    void Start()
    {
        UIEventListener.Get(mCloseBtn).onClick += OnClickCloseBtn;
    }

    public void Open()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    void OnClickCloseBtn(GameObject go)
    {
        // Hiding rather than destroying keeps the object alive, so later Open calls reuse the same
        // window.
        NGUITools.SetActive(this.gameObject, false);
    }
}
