/*
 * Window base that hides itself and then runs the optional previous-window callback.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public delegate void preWindowOpenCallBack();
    public preWindowOpenCallBack PreWindowCallBack { get; set; }

    public void CloseWindow()
    {
        NGUITools.SetActive(gameObject, false);

        if (PreWindowCallBack != null)
        {
            PreWindowCallBack();
        }
    }


}
