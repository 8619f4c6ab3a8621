/*
 * Shows a looping finger-swipe hint for dragging the world map, first downward and then upward,
 * and decides whether map dragging stays gated when the hint closes. OpenTips runs the downward
 * hint and stores the upward hint as the callback that the delayed close runs. The upward hint
 * sets complete, so the close after it sets bCanMapDrag to false. guideDir lets
 * DragWorldMapModel.OnDrag tell which drag direction dismisses the current hint.
 */
using UnityEngine;
using System.Collections;

public class DragMapTips : MonoBehaviour {

    public GameObject TipsLabelGo;
    public GameObject Finger;

    private Vector3 downPoint = new Vector3(0, -300, 0);
    private Vector3 upPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Set to -1 by the downward hint and 1 by the upward hint, and compared with the sign of the
    /// drag delta.
    /// </summary>
    public static int guideDir;

    /// <summary>
    /// Other code reads this as the gate for the drag tutorial, and WorldMapBgUI ignores its close
    /// button while it is true.
    /// </summary>
    public static bool bCanMapDrag = false;

    System.Action act;

    bool complete;

    public void OpenTips() {
        DownDragTip(UpDragTip);
    }

    public void DownDragTip(System.Action nextGuide) {
        act = nextGuide;
        guideDir = -1;
        Finger.transform.localPosition = Vector3.zero;
        Finger.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
        gameObject.SetActive(true);
        // LoopType.loop snaps the finger back to its start after each one-second pass, so the
        // swipe repeats until the object is hidden.
        iTween.MoveTo(Finger.gameObject, iTween.Hash("position", downPoint, "islocal", true, "time", 1f, "looptype", iTween.LoopType.loop));
        iTween.ScaleTo(TipsLabelGo, iTween.Hash("scale", Vector3.one * 1.2f, "looptype", iTween.LoopType.pingPong, "time", 0.3f, "easetype", iTween.EaseType.easeInOutSine));
    }

    public void UpDragTip() {
        guideDir = 1;
        Finger.transform.localRotation = Quaternion.identity;
        Finger.transform.localPosition = new Vector3(0, -300, 0);
        gameObject.SetActive(true);
        iTween.MoveTo(Finger.gameObject, iTween.Hash("position", upPoint, "islocal", true, "time", 1f, "looptype", iTween.LoopType.loop));
        iTween.ScaleTo(TipsLabelGo, iTween.Hash("scale", Vector3.one * 1.2f, "looptype", iTween.LoopType.pingPong, "time", 0.3f, "easetype", iTween.EaseType.easeInOutSine));
        // Because this is set, the close that follows this step writes false into bCanMapDrag.
        complete = true;
    }

    public void Close(float DelayTime) {
        StartCoroutine(close(DelayTime));
    }

    IEnumerator close(float DelayTime) {
        yield return new WaitForSeconds(DelayTime);
        // After only the downward hint, complete is still false, so the gate stays true and the
        // upward hint runs next.
        bCanMapDrag = !complete;
        gameObject.SetActive(false);
        // The callback is cleared after it runs, so the upward hint is chained only once per
        // OpenTips.
        if (act != null) {
            act();
            act = null;
        }
    }
}
