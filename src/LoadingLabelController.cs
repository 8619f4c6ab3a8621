/*
 * Animates the loading text as a wave: one letter at a time rises to maxY at upSpeed, falls back
 * to 0 at downSpeed, then hands off to the next letter. After the last letter it wraps to the
 * first. Each coroutine finishes by starting the next one, so the loop runs while the object is
 * active.
 */
using UnityEngine;
using System.Collections;

public class LoadingLabelController : MonoBehaviour {
    [SerializeField]
    private UISprite[] mLetters;
    private int currentJumpIndex;
    [SerializeField]
    private float upSpeed;//上升速度
    [SerializeField]
    private float downSpeed;//下降速度
    [SerializeField]
    private float maxY;//最大高度
    [SerializeField]
    private float minY;//最小高度

    private AsyncOperation asyncMerge;
    private float progress = 0f;
	// Use this for initialization
	void Start () {
	    currentJumpIndex = 0;
        moveNextItem();
	}
    void moveNextItem()
    {
        var item = mLetters[currentJumpIndex];
        // Letters before the current one are snapped to y 0, because the fall loop stops at the
        // first frame below 0.
        for (int i = 0; i < currentJumpIndex; i++) {
            var ii = mLetters[i];
            ii.transform.localPosition = new Vector3(ii.transform.localPosition.x, 0, ii.transform.localPosition.z);
        }
        StartCoroutine("StartJumpLetter", item);
    }
    IEnumerator StartJumpLetter(UISprite item) { 
        var currentPos = item.transform.localPosition;
        while (currentPos.y < maxY)
        {
            // Speeds are per second, scaled by frame time; the final frame can overshoot maxY
            // slightly.
            currentPos.y += upSpeed * Time.deltaTime;
            item.transform.localPosition = currentPos;
            yield return null;
        }
        while (currentPos.y > 0f)
        {
            currentPos.y -= downSpeed * Time.deltaTime;
            item.transform.localPosition = currentPos;
            yield return null;
        }
        // Wraps to index 0 after the last letter. With an array of 5, indices run 0 to 4 and then
        // back to 0.
        if (currentJumpIndex >= mLetters.Length - 1)
        {
            currentJumpIndex = 0;
        }
        else {
            currentJumpIndex++;
        }
        moveNextItem();
    }
	// Update is called once per frame
	void Update () {
	
	}
}
