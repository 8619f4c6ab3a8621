/*
 * Keeps the FeiPo character attached to this object. ResetData instantiates the prefab from
 * Resources on its first call, re-parents it and zeroes its local position and rotation on every
 * call, and plays the idle sound. On enable, it finds the TrackPiece this object sits under.
 */
using UnityEngine;
using System.Collections;

public class FatWomanMgr : MonoBehaviour 
{
    public FatWomanContorl mFatWoman = null;
    public TrackPiece mOnTrackPiece = null;

    private const string path = "Characters/FeiPo/FeiPo_prefab";

    void OnEnable()
    {
        StartCoroutine(FindTrackPiece());
    }

    IEnumerator FindTrackPiece()
    {
        // Waiting until the end of the frame means the search sees the hierarchy as it stands
        // after this frame's changes.
        yield return new WaitForEndOfFrame();
        mOnTrackPiece = FindParantTrackPiece(transform);
    }

    public void ResetData()
    {
        if (mFatWoman == null)
        {
            GameObject fatWomenPerfab = GameObject.Instantiate(Resources.Load(path)) as GameObject;
            fatWomenPerfab.transform.parent = transform;
            fatWomenPerfab.transform.localPosition = Vector3.zero;
            fatWomenPerfab.transform.localRotation = Quaternion.identity;
            fatWomenPerfab.transform.localScale = Vector3.one;
            mFatWoman = fatWomenPerfab.GetComponent<FatWomanContorl>();
        }

        if (mFatWoman != null)
        {
            // Position and rotation are reset on every call, but scale is only set when the prefab
            // is created.
            mFatWoman.transform.parent = transform;
            mFatWoman.transform.localPosition = Vector3.zero;
            mFatWoman.transform.localRotation = Quaternion.identity;

            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.FatWomenIdle, false, 1.0f, 1f, false);
        }
    }

    /// <summary>
    /// Searches recursively, starting with the object itself and moving up through its parents.
    /// Returns null if no object on that path has a TrackPiece.
    /// </summary>
    TrackPiece FindParantTrackPiece(Transform trans)
    {
        if (trans != null)
        {
            TrackPiece trackPiece = trans.GetComponent<TrackPiece>();
            if (trackPiece != null)
            {
                return trackPiece;
            }
            trans = trans.parent;
            return FindParantTrackPiece(trans);
        }
        else
        {
            return null;
        }
    }
}
