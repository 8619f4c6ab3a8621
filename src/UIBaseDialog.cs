/*
 * Dialog base; CloseDialog hides the object, and subclasses can override it.
 */
using UnityEngine;

public class UIBaseDialog : MonoBehaviour
{

    public virtual void CloseDialog()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

}
