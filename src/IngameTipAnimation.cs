/*
 * Shows a tip at full scale for 2 seconds after each enable. It then shrinks to almost nothing
 * over 0.5 s with easeInOutBack and hides itself when the tween completes.
 */
using UnityEngine;

public class IngameTipAnimation : MonoBehaviour
{
    void OnEnable()
    {
        if (IsInvoking("Close"))
        {
            CancelInvoke("Close");
        }
        Invoke("FadeOut", 2);
        this.transform.localScale = Vector3.one;
        // Stopping any running iTween means a re-enable in the middle of a shrink starts again
        // from full scale.
        iTween.Stop(this.gameObject);
    }
    private void FadeOut()
    {
        // The oncomplete target is this GameObject, so Close runs on this component when the
        // shrink ends.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one * 0.0001f, "looptype", iTween.LoopType.none
                     , "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "Close", "oncompletetarget", this.gameObject));
    }
    private void Close()
    {
        gameObject.SetActive(false);
    }
}
