using UnityEngine;

/// <summary>
/// A panel shown at once and faded out over mFadeTime on request, then closed (the in-run track
/// tip of IngameMainUI).
/// </summary>
public class PanelFadeOut : MonoBehaviour
{
    public UIPanel mPanel;
    public float mFadeTime = 0.5f;

    private bool mFading = false;
    private float mTimer;

    public void ShowPanel()
    {
        mFading = false;
        mPanel.alpha = 1f;
        NGUITools.SetActive(gameObject, true);
    }

    public void StartFadeOutPanel()
    {
        mTimer = 0f;
        mFading = true;
    }

    public void ClosePanel()
    {
        mFading = false;
        NGUITools.SetActive(gameObject, false);
    }

    void Update()
    {
        if (!mFading)
        {
            return;
        }

        mTimer += Time.deltaTime;
        float t = mFadeTime > 0f ? Mathf.Clamp01(mTimer / mFadeTime) : 1f;
        mPanel.alpha = 1f - t;
        if (t >= 1f)
        {
            ClosePanel();
        }
    }
}
