/*
 * Plays a drop-in effect: at Start this object's direct children move under a new "childs" holder,
 * which is hidden. On the first Update after a start or enable, a coroutine waits a random delay
 * and then shows the holder. iTween then moves it from a y of mHeigh back to rest over mDropTime,
 * using mEaseType. Enabling the object again stops any running tween or coroutine and hides the
 * holder, so the effect plays again.
 */
using System;
using System.Collections;
using UnityEngine;

public class ObstacleDropBounce : MonoBehaviour
{
    private bool mIsStart;
    private GameObject mChilds;
    public float mHeigh = 10f;
    public float mDropTime = 1f;
    public float mRandTime = 0.3f;
    public iTween.EaseType mEaseType = iTween.EaseType.easeOutBounce;

    private void Start()
    {
        this.mIsStart = false;
        // Regrouping must come before anything else, because OnEnable and DelayStart both work on
        // mChilds.
        this.mChilds = this.GroupChilds(base.gameObject, "childs");
        this.mChilds.SetActive(false);
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, when mChilds is still null, so only
    /// later enables reach the stop-and-hide branch.
    /// </summary>
    private void OnEnable()
    {
        this.mIsStart = false;
        if (this.mChilds != null)
        {
            iTween.Stop(this.mChilds);
            base.StopAllCoroutines();
            this.mChilds.SetActive(false);
        }
    }

    private IEnumerator DelayStart()
    {
        // A random delay in [0, mRandTime] gives each copy of this effect its own start time.
        float delay = UnityEngine.Random.Range(0f, this.mRandTime);
        yield return new WaitForSeconds(delay);
        this.mChilds.SetActive(true);
        // The holder is reset to the parent's origin before the tween, so MoveFrom always ends at
        // the same rest pose even if an earlier run was cut short.
        this.mChilds.transform.localPosition = Vector3.zero;
        iTween.MoveFrom(this.mChilds, iTween.Hash(new object[]
		{
			"y",
			this.mHeigh,
			"time",
			this.mDropTime,
			"easeType",
			this.mEaseType
		}));
        yield break;
    }

    private void StartEffect()
    {
        this.mIsStart = true;
        base.StartCoroutine(this.DelayStart());
    }

    private GameObject GroupChilds(GameObject root, string name = "Childs")
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.parent = base.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = Vector3.one;
        gameObject.name = name;
        // GetComponentsInChildren skips inactive objects by default, so inactive direct children
        // are not moved under the holder.
        UnityEngine.Transform[] componentsInChildren = root.GetComponentsInChildren<UnityEngine.Transform>();
        UnityEngine.Transform[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            UnityEngine.Transform transform = array[i];
            // The result also holds the root and the new holder itself, since it is already
            // parented; this check keeps direct children only and keeps the holder out of itself.
            if (transform.parent == root.transform && transform.gameObject != gameObject)
            {
                transform.parent = gameObject.transform;
            }
        }
        return gameObject;
    }

    /// <summary>
    /// mIsStart guards the start, so the effect begins once per start or enable and not every
    /// frame.
    /// </summary>
    private void Update()
    {
        if (!this.mIsStart)
        {
            this.StartEffect();
        }
    }
}
