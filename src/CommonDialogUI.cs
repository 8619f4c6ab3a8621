// -------------------------------------------
// 通用弹出框
//--------------------------------------------

using UnityEngine;

/// <summary>
/// Yes/no popup whose buttons all report through one delegate.
/// </summary>
public class CommonDialogUI : MonoBehaviour
{
    public GameObject mYesBtn;				//是
    public GameObject mNoBtn;				//非
    public GameObject mCloseBtn;			//关闭     
    public UILabel mTipLabel;				//弹出框上显示的文字的lable
    public UILabel mHealthyGameNotice;        //健康游戏通知

    /// <summary>
    /// Callers assign or add to mOnClickDelegate before opening. It is invoked once, with true for
    /// yes and false for no or close, then set to null, so anything the callback assigns to it is
    /// cleared on return.
    /// </summary>
    public delegate void OnClickDelegate(bool isOk);
    public OnClickDelegate mOnClickDelegate;

    private const int const_Yes_Btn_localPos_x = -140;

    void Start()
    {
        // The close button reuses the no handler, so closing counts as a no.
        UIEventListener.Get(mYesBtn).onClick += OnClickYesBtn;
        if(mNoBtn != null)
            UIEventListener.Get(mNoBtn).onClick += OnClickNoBtn;

        if (mCloseBtn != null)
            UIEventListener.Get(mCloseBtn).onClick += OnClickNoBtn;
    }
    void OnClickXbtn(GameObject go)
    {
        Time.timeScale = 1f;
        CloseCommonDialogUI();
        if (mOnClickDelegate != null)
        {
            mOnClickDelegate(false);
            mOnClickDelegate = null;
        }
    }
    // 点击yes按钮
    void OnClickYesBtn(GameObject go)
    {
        // Time scale is restored before the callback, undoing the pause that the bool overload of
        // OpenCommonDialogUI may have applied.
        Time.timeScale = 1f;
        CloseCommonDialogUI();
        if (mOnClickDelegate != null)
        {
            mOnClickDelegate(true);
            mOnClickDelegate = null;
        }
    }
    // 点击no按钮
    void OnClickNoBtn(GameObject go)
    {
        Time.timeScale = 1f;
        CloseCommonDialogUI();
        if (mOnClickDelegate != null)
        {
            mOnClickDelegate(false);
            mOnClickDelegate = null;
        }
    }

    //打开通用弹出窗口
    public void OpenCommonDialogUI(string text, int showStaticTip = 0)
    {
        NGUITools.SetActive(this.gameObject, true);

        if (mNoBtn != null) mNoBtn.gameObject.SetActive(true);
        mYesBtn.gameObject.SetActive(true);
        // Prefixing "" turns a null text into an empty label.
        mTipLabel.text = "" + text;
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }

    /// <summary>
    /// Unlike the other overload, this one leaves button visibility as it is; a pause sets time
    /// scale to 0.000001 rather than 0.
    /// </summary>
    public void OpenCommonDialogUI(string text, bool pause)
    {
        NGUITools.SetActive(this.gameObject, true);
        mTipLabel.text = "" + text;
        if (pause)
        {
            Time.timeScale = 0.000001f;
        }
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }



    // 关闭通用弹出窗口
    public void CloseCommonDialogUI()
    {
        NGUITools.SetActive(this.gameObject, false);
        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Window_Open_Close);
    }


}
