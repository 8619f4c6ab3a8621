// Stand-in for NGUI: UILabel, a widget that shows text (kept as set; nothing is rendered).
using UnityEngine;

public class UILabel : UIWidget
{
    [HideInInspector][SerializeField] string mText = "";
    [HideInInspector][SerializeField] int mFontSize = 16;
    [HideInInspector][SerializeField] int mMaxLineCount = 0;
    [HideInInspector][SerializeField] bool mEncoding = true;

    // As in NGUI, a null text is kept as an empty one.
    public string text { get { return mText; } set { mText = value ?? ""; } }

    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }

    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
}
