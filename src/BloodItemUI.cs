/*
 * A single health-bar widget that follows a world Transform on screen and hides itself shortly
 * after each value change.
 */
using UnityEngine;

public class BloodItemUI : MonoBehaviour
{
    private const float mFadeTime = 0.2f;
    public UISlider mBloodSide;				//血条的进度条
    public Transform mTarget;

    void Update()
    {
        // Projects the target through the main camera to viewport coordinates, then back out
        // through the UI camera, so the bar sits over the target in UI space; z is flattened to 0.
        if (mTarget != null)
        {
            Camera worldFactory = GameCamera.SharedInstance.mMainCamera;
            Camera uiCameraFacory = UIDialogMgr.Instance.mUICamer;
            Vector3 topPoint = worldFactory.WorldToViewportPoint(mTarget.transform.position);
            topPoint = uiCameraFacory.ViewportToWorldPoint(topPoint);
            topPoint.z = 0;                                //矫正高度
            this.gameObject.transform.position = topPoint;
        }
    }

    public void Reset()
    {
        mBloodSide.sliderValue = 1;
        mTarget = null;
    }

    public void OpenBloodItemUI(Transform target)
    {
        mTarget = target;
        NGUITools.SetActive(this.gameObject, true);
    }

    public void CloseBloodItemUI()
    {
        if (IsInvoking("InvokingCloseUI"))
            CancelInvoke("InvokingCloseUI");
        mTarget = null;

        NGUITools.SetActive(this.gameObject, false);
    }

    void InvokingCloseUI()
    {
        if (IsInvoking("InvokingCloseUI"))
            CancelInvoke("InvokingCloseUI");
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Each update restarts a 0.3 second timer, so the bar stays visible only while values keep
    /// arriving and hides 0.3 s after the last one; the timed hide leaves mTarget set.
    /// </summary>
    public void UpdataBlood(float targetValue)
    {
        mBloodSide.sliderValue = targetValue;

        if (IsInvoking("InvokingCloseUI"))
            CancelInvoke("InvokingCloseUI");

        Invoke("InvokingCloseUI", 0.3f);
    }
}
