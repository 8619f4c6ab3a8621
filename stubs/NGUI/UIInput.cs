// Stand-in for NGUI: UIInput, a text field; the host types by setting `value`, and its label shows the text
// (or the label's first text, the hint, while the value is empty).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    [HideInInspector][SerializeField] protected string mValue = "";

    string mDefaultText = "";
    bool mDoInit = true;

    public string value
    {
        get
        {
            if (mDoInit) Init();
            return mValue;
        }
        set
        {
            if (mDoInit) Init();
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
        }
    }

    void Init()
    {
        if (mDoInit && label != null)
        {
            mDoInit = false;
            mDefaultText = label.text;
        }
    }

    void Start()
    {
        Init();
        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (label == null) return;
        if (mDoInit) Init();
        label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
