/*
 * Rotates a clickable icon through the super gift packages whose carousel window is open. Awake
 * builds a list of {gift id, icon seconds} pairs from LoadConfigMgr's super gift table and shows
 * the first entry. Update then moves to the next entry each time the shown entry's seconds run
 * out, and FindNextCarouseItem returns the entry at currentIndex before advancing the index. A
 * click passes the shown gift's award id to PushGiftManager. A GameProfile event, subscribed only
 * while enabled, drops a gift from the list, and an empty list disables the button in
 * WndCharacterSelectUIMgr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class CarouselPackageManager : MonoBehaviour
{
    [SerializeField]
    private UIGrid mGrid;
    [SerializeField]
    private GameObject mNewSprite;

    private UISprite mSprite;
    /// <summary>
    /// Each entry is {super gift id, seconds the icon stays up}, so element 0 is the id and element
    /// 1 the display time.
    /// </summary>
    private List<int[]> mListToCarouselPackages;

    /// <summary>
    /// Points at the entry the next rotation will show, not the one on screen, because
    /// FindNextCarouseItem reads the entry and then advances the index.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Seconds elapsed since the current icon appeared, summed from Time.deltaTime and reset to
    /// zero by FindNextCarouseItem.
    /// </summary>
    private float currentAddiveTime;
    /// <summary>
    /// Id of the gift on screen; the click handler and the over-time handler both compare against
    /// it.
    /// </summary>
    private int currentShowId;
    /// <summary>
    /// Display time in seconds of the entry on screen, copied from its second element.
    /// </summary>
    private int lastTime;



    void Awake()
    {
        mSprite = this.GetComponent<UISprite>();

        mListToCarouselPackages = new List<int[]>();
        SuperGiftConfigData superGiftObj = null;

        foreach (KeyValuePair<int, SuperGiftConfigData> kvp in LoadConfigMgr.Instance.mDicSuperGiftData)
        {
            superGiftObj = kvp.Value;
            if (superGiftObj.nAwardID == 6006 && !GlobalConfig.IsShow01)
                continue;

            // Only carousel gifts the player has not yet bought up to their limit qualify.
            if (superGiftObj.mIsCarousel && !GameProfile.SharedInstance.BoughtEnoughSuperGiftTimes(kvp.Key))
            {
                DateTime startTime = superGiftObj.mCarouselStartTime;
                // mCarouselLastTime is in hours. A start of 10:00 with a value of 2 gives a window
                // ending at 12:00, and the check below counts both ends as inside.
                DateTime endTime = startTime.AddHours(superGiftObj.mCarouselLastTime);

                // A zero-hour duration makes start and end equal. That case is an open-ended
                // window, so the gift qualifies at any time after its start.
                if (startTime == endTime)
                {
                    if (DateTime.Now > startTime)
                    {
                        mListToCarouselPackages.Add(new int[] { kvp.Key, superGiftObj.mIconLastTime });
                    }
                        
                }
                else if (DateTime.Now >= startTime && DateTime.Now <= endTime)
                {
                    mListToCarouselPackages.Add(new int[] { kvp.Key, superGiftObj.mIconLastTime});
                }
            }
        }

        // With three entries, this shows entry 0, sets lastTime from it and leaves currentIndex at
        // 1. With none, the call returns 0 and the button is disabled.
        currentIndex = 0;
        int resultId = FindNextCarouseItem();
        SetCurrentIconById(resultId);

        UIEventListener.Get(this.gameObject).onClick += OnClickPackage;
    }

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so the handler only receives removal events
        // while the object is enabled.
        GameProfile.SharedInstance.OnSuperGiftBoughtTimeOverLimitTime += OnSuperGiftOverTime;
    }

    void OnDisable()
    {
        GameProfile.SharedInstance.OnSuperGiftBoughtTimeOverLimitTime -= OnSuperGiftOverTime;
    }

    private void OnClickPackage(GameObject go)
    {
        SuperGiftConfigData superGiftObj = null;
        // If the id is not in the table, the click does nothing. This includes 0 when nothing has
        // been shown.
        if (LoadConfigMgr.Instance.mDicSuperGiftData.TryGetValue(currentShowId, out superGiftObj))
        {
            PushGiftManager.Instance.canShowCurrentGiftId(superGiftObj.nAwardID, false);
        }
    }

    /// <summary>
    /// Shows a random qualifying gift and reports whether one existed; false leaves the icon as it
    /// was. It sets currentIndex and lastTime but does not reset the elapsed time.
    /// </summary>
    public bool Open()
    {
        if(mListToCarouselPackages == null || mListToCarouselPackages.Count <= 0)
          return false;

        currentIndex = UnityEngine.Random.Range(0, mListToCarouselPackages.Count);

        int superGiftId = mListToCarouselPackages[currentIndex][0];

        lastTime = mListToCarouselPackages[currentIndex][1];

        SetCurrentIconById(superGiftId);
        return true;
    }

    void Update()
    {
        // A single entry never rotates, so its icon stays up whatever lastTime says.
        if (mListToCarouselPackages.Count > 1)
        {
            currentAddiveTime += Time.deltaTime;
            // The comparison is strict, so an entry with 5 seconds is swapped on the first frame
            // after 5 seconds have passed.
            if (currentAddiveTime > lastTime)
            {
                SetCurrentIconById(FindNextCarouseItem());
            }
        }
    }

    private void SetCurrentIconById(int superGiftId)
    {
        // 0 is the no-package result from FindNextCarouseItem, and it disables the carousel button
        // instead of showing an icon.
        if (superGiftId == 0)
        {
            WndCharacterSelectUIMgr.Instance.DisableCarouselPackageBtn();
            return;
        }
             

        // currentShowId is set before the lookup. An id missing from the table still becomes the
        // shown id, while the sprite stays unchanged.
        currentShowId = superGiftId;
        SuperGiftConfigData superGiftObj = null;
        if (LoadConfigMgr.Instance.mDicSuperGiftData.TryGetValue(superGiftId, out superGiftObj))
        {
            mSprite.spriteName = superGiftObj.titleSpriteName;
            NGUITools.SetActive(mNewSprite.gameObject, superGiftObj.mIsShowEffect);
        }
    }

    /// <summary>
    /// Returns the entry at currentIndex, loads its display time and restarts the timer. When bAdd
    /// is true it also moves currentIndex on with wraparound, so with 3 entries the index runs 0,
    /// 1, 2, 0. Passing false keeps the index where it is.
    /// </summary>
    private int FindNextCarouseItem(bool bAdd = true)
    {
        if (mListToCarouselPackages == null || mListToCarouselPackages.Count <= 0)
        {
            return 0;
        }
            

        int superGiftId = mListToCarouselPackages[currentIndex][0];

        lastTime = mListToCarouselPackages[currentIndex][1];

        currentAddiveTime = 0f;
        if (bAdd)
        {
            currentIndex = currentIndex + 1 >= mListToCarouselPackages.Count ? 0 : currentIndex + 1;
        }
        currentIndex = Mathf.Clamp(currentIndex, 0, mListToCarouselPackages.Count - 1);
        return superGiftId;
    }

    //超时移除关联超礼包
    private void OnSuperGiftOverTime(int superGiftId)
    {
        // Removes the first entry with the given id. The loop breaks right after Remove because
        // changing a List during foreach makes the enumerator throw on its next step.
        foreach(int[] lists in mListToCarouselPackages)
        {
            if(lists[0] == superGiftId)
            {
                mListToCarouselPackages.Remove(lists);
                break;
            }
        }
        // Re-clamped because the list may now be one entry shorter.
        currentIndex = Mathf.Clamp(currentIndex, 0, mListToCarouselPackages.Count - 1);
        // The icon is replaced at once only when the removed gift is the one on screen; otherwise
        // the rotation no longer reaches it. If the list is now empty, FindNextCarouseItem returns
        // 0 and the button is disabled.
        if (currentShowId == superGiftId)
        {
            int resultId = FindNextCarouseItem(false);
            SetCurrentIconById(resultId);
        }
    }
}
