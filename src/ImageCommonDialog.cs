// -------------------------------------------
// 通用弹出框 带图片和文字
//--------------------------------------------
using UnityEngine;

/// <summary>
/// Lazily loaded popup with an icon, three texts and two buttons; each button runs its optional
/// callback and then hides the dialog.
/// </summary>
public class ImageCommonDialog : MonoBehaviour {

    private static ImageCommonDialog _instance;

    public static ImageCommonDialog Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_ImageCommonDialog);
                _instance = obj.GetComponent<ImageCommonDialog>();
            }

            return _instance;
        }
    }


    public UISprite ModeIcon;
    public UILabel TitleLabel;
    public UILabel ContentLabel;
    public UILabel TopLeftTitle;

    public GameObject GoPlayBtn;
    public GameObject CloseBtn;

    System.Action mCancleFunc;
    System.Action mOkFunc;

	// Use this for initialization
	void Start () {
        // Handlers are added in Start, which runs once, so reopening does not add them again.
        UIEventListener.Get(GoPlayBtn).onClick += OnClickGoPlayBtn;
        UIEventListener.Get(CloseBtn).onClick += OnClickCloseBtn;
    }

    /// <summary>
    /// Both callbacks are replaced on every open; passing null for either makes that button only
    /// close the dialog.
    /// </summary>
    public void Open(string title, string subTitle, string content, string spriteName, System.Action cancleFunction = null, System.Action OkFunction = null)
    {
        NGUITools.SetActive(this.gameObject, true);

        TopLeftTitle.text = title;
        TitleLabel.text =subTitle;
        ContentLabel.text = content;
        ModeIcon.spriteName = spriteName;
        mCancleFunc = cancleFunction;
        mOkFunc = OkFunction;
    }

    public void Close()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
    /// <summary>
    /// Callbacks are not cleared after use, so they stay bound until the next Open.
    /// </summary>
    void OnClickGoPlayBtn(GameObject go)
    {
        if(mOkFunc != null)
        {
            mOkFunc();
        }
        Close();
    }
    void OnClickCloseBtn(GameObject go)
    {
        if (mCancleFunc != null)
        {
            mCancleFunc();
        }
        Close();
    }


}
