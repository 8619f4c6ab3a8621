// -------------------------------------------
// 引导模块 信用框
//--------------------------------------------

using UnityEngine;

/// <summary>
/// Guide message panel that reports through one callback: false for the close button, true for the
/// go button.
/// </summary>
public class PELRIMEXGuideCommonDilalogUI : MonoBehaviour
{
    public GameObject mCloseBtn;
    public GameObject mGotoEndBtn;
    public UILabel mTipLabel;

    private System.Action<bool> mEndAction;    

    void Start()
    {
        UIEventListener.Get(mCloseBtn).onClick += OnCloseBtn;
        UIEventListener.Get(mGotoEndBtn).onClick += OnGotoBtn;
    }

    void OnCloseBtn(GameObject go)
    {
        // The panel hides before the callback runs, so the callback can open it again with a new
        // tip and action.
        Close();
        if(mEndAction != null)
        {
            mEndAction(false);
        }
    }
    void OnGotoBtn(GameObject go)
    {
        Close();
        if (mEndAction != null)
        {
            mEndAction(true);
        }
    }

    /// <summary>
    /// 打开信习内容
    /// </summary>
    /// <param name="tip">内容</param>
    /// <param name="endAction">结束回调</param>
    public void Open(string tip, System.Action<bool> endAction)
    {
        gameObject.SetActive(true);
        // The previous action is replaced; a null action makes both buttons only close the panel.
        mEndAction = endAction;
        mTipLabel.text = "" + tip;
    }

    void Close()
    {
        gameObject.SetActive(false);
    }
}
