/*
 * Draws one stat row with current and next texts and two sliders. When isAdd is true, the arrow
 * and the next slider appear with nextProgressValue. Otherwise both are hidden and that value is
 * ignored, while the labels still take the given strings.
 */
using UnityEngine;

public class UpPropertyItem : MonoBehaviour
{
	[SerializeField]
	private UISlider mProgress;

	[SerializeField]
	private UISlider mNextProgress;

    public UILabel mCurPropertyLabel;
    public UILabel mNextPropertyLabel;
    public UISprite mArrowSprite;

    /// <summary>
    /// Only activates the row; none of the parameters are used.
    /// </summary>
    public void openUpPropertyItem(ePropertyState propertyState, string strProperty, string strMaxValue = "", bool isAdd = true)
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    public void CloseUpPropertyItem()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void UpdatePropertyItem(string curValue, string nextValue, float progressValue, float nextProgressValue, bool isAdd = true)
    { 
        NGUITools.SetActive(this.gameObject, true);

        mCurPropertyLabel.text = curValue;
        mNextPropertyLabel.text = nextValue;
        mProgress.value = progressValue;

        if (isAdd)
        {
            NGUITools.SetActive(mArrowSprite.gameObject, true);
            NGUITools.SetActive(mNextProgress.gameObject, true);
            mNextProgress.value = nextProgressValue;
        }
        else
        {
            NGUITools.SetActive(mArrowSprite.gameObject, false);
            NGUITools.SetActive(mNextProgress.gameObject, false);
        }
    }
}
