/*
 * Tip with a close button and a button that leaves the lottery and opens the PK page.
 */
using UnityEngine;

public class PELRIMEXGotoPKTipUI : MonoBehaviour
{
    public GameObject mCloseBtn;
    public GameObject mGotoBtn;


    void Start()
    {
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
        UIEventListener.Get(mGotoBtn).onClick += OnGotoBtn;
    }

    void OnCloseBtn(GameObject go)
    {
        Close();
    }
    void OnGotoBtn(GameObject go)
    {
        // Hides itself before backing out of the lottery and opening the PK page.
        Close();
        LotteryMgr.Instance.Back();
        PkPage.Instance.Open();
    }

    public void Open()
    {
        gameObject.SetActive(true);       
    }

    void Close()
    {
        gameObject.SetActive(false);
    }
}
