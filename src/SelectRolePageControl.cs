/*
 * Shows the page and switches between three child views by selection state, activating exactly one
 * child for each of the three known states. Any other state activates the page but leaves the
 * children as they were. ClosePageControl hides only the page, so the children keep their last
 * states for the next open.
 */
using UnityEngine;

public class SelectRolePageControl : MonoBehaviour
{
    public GameObject mSelectObj;
    public GameObject mNoSelectBuyObj;
    public GameObject mNoSelectNoBuyObj;
    
    public void OpenPageControl(eSelectPageState selectPageState)
    {
        NGUITools.SetActive(this.gameObject, true);

        if (selectPageState == eSelectPageState.eSelectPageState_Select)
        {
            NGUITools.SetActive(mSelectObj, true);
            NGUITools.SetActive(mNoSelectBuyObj, false);
            NGUITools.SetActive(mNoSelectNoBuyObj, false);
        }
        else if (selectPageState == eSelectPageState.eSelectPageState_NoSelectBuy)
        {
            NGUITools.SetActive(mSelectObj, false);
            NGUITools.SetActive(mNoSelectBuyObj, true);
            NGUITools.SetActive(mNoSelectNoBuyObj, false);
        }
        else if (selectPageState == eSelectPageState.eSelectPageState_NoSelectNoBuy)
        {
            NGUITools.SetActive(mSelectObj, false);
            NGUITools.SetActive(mNoSelectBuyObj, false);
            NGUITools.SetActive(mNoSelectNoBuyObj, true);
        }
    }

    public void ClosePageControl()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
