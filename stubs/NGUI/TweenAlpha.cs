// Stand-in for NGUI: TweenAlpha, a tween of the alpha of the object's panel, or else of its (or a child's) widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel mPanel;
    UIWidget mWidget;

    // Found on first use, without adding a component.
    void Cache()
    {
        if (mPanel != null || mWidget != null) return;
        UIPanel[] panels = GetComponents<UIPanel>();
        if (panels.Length > 0)
        {
            mPanel = panels[0];
            return;
        }
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        if (widgets.Length > 0) mWidget = widgets[0];
    }

    float value
    {
        get
        {
            Cache();
            if (mPanel != null) return mPanel.alpha;
            if (mWidget != null) return mWidget.alpha;
            return 0f;
        }
        set
        {
            Cache();
            if (mPanel != null) mPanel.alpha = value;
            else if (mWidget != null) mWidget.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    // Fades `go` from its alpha now to `alpha` in `duration` seconds.
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
