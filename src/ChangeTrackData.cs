/*
 * Holds a path of marker points for a track-change section and answers height queries along it.
 * GetPoints collects every transform under this object whose name contains "point", in hierarchy
 * order. InitPath copies their world positions into mTrackPaths and picks a lane from where the
 * section sits relative to the player's current track piece. GetPahtHeight interpolates heights
 * from mTrackPaths, so InitPath must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeTrackData : MonoBehaviour
{
    public eChangeTrackState mChangeTrackState = eChangeTrackState.eChangeTrackState_Trigger;

    public List<Transform> mTrackRoutes;
    private List<Vector3> mTrackPaths;
    public GameModeSubwayRoad mTrackWayRoad;   

    public void GetPoints()
    {
        mTrackRoutes.Clear();

        // Includes nested children and this object's own transform, in hierarchy order, which sets
        // the path order.
        Transform[] all = this.transform.GetComponentsInChildren<Transform>();
        int iMax = all.Length;
        for (int i = 0; i < iMax; i++)
        {
            if (all[i].name.Contains("point"))
            {
                mTrackRoutes.Add(all[i]);
            }
        }
    }

    public void InitPath()
    {

        if (mTrackPaths == null)
            mTrackPaths = new List<Vector3>();
        else
            mTrackPaths.Clear();

        for (int i = 0; i < mTrackRoutes.Count; i++)
        {
            Vector3 point = new Vector3(mTrackRoutes[i].position.x, mTrackRoutes[i].position.y, mTrackRoutes[i].position.z);

            mTrackPaths.Add(point);
        }

        // The positions are stored before this check, so the path is usable even when the player
        // is on no track piece and no lane is chosen.
        TrackPiece tmpTrackPiece = GamePlayer.SharedInstance.OnTrackPiece;

        if (tmpTrackPiece == null)
        {
            return;
        }

        // Direction from the player's track piece to this section, flattened to the ground plane.
        Vector3 tmpV3 = this.transform.position - tmpTrackPiece.transform.position;
        tmpV3.y = 0;
        tmpV3.Normalize();

        Vector3 tmpPoV3 = -this.transform.forward;
        tmpPoV3.y = 0;
        tmpPoV3.Normalize();

        // Both vectors are unit length, so the dot product is 1 only when the offset points
        // exactly along -forward, which gives Middle. Any other positive value gives Right and a
        // negative one Left; exactly 0 leaves mTrackWayRoad unchanged.
        float tmpItem = Vector3.Dot(tmpV3, tmpPoV3);

        if (tmpItem == 1)
        {
            mTrackWayRoad = GameModeSubwayRoad.Middle;
        }
        else if (tmpItem > 0)
        {
            mTrackWayRoad = GameModeSubwayRoad.Right;
        }
        else if (tmpItem < 0)
        {
            mTrackWayRoad = GameModeSubwayRoad.Left;
        }

    }

    public float GetPahtHeight(Vector3 pos, bool mIsCheck = false)
    {
        float height = 0;

        int index = 0;
        // Finds the first segment that holds pos between its ends: pos minus start and end minus
        // pos point the same way on the ground plane only when pos lies between them.
        for (; index < mTrackPaths.Count - 1; index++)
        {
            Vector3 pos1 = pos - mTrackPaths[index];
            pos1.y = 0;

            Vector3 pos2 = mTrackPaths[index + 1] - pos;
            pos2.y = 0;

            if (Vector3.Dot(pos1.normalized, pos2.normalized) > 0)
            {
                pos1 = mTrackPaths[index];
                pos1.y = 0;

                pos2 = mTrackPaths[index + 1];
                pos2.y = 0;

                pos.y = 0;

                float lenth = Vector3.Distance(pos1, pos2);

                float currentDistance = Vector3.Distance(pos1, pos);

                // Fraction of the way along the segment. Example: a start of height 0 at z=0, an
                // end of height 4 at z=10 and pos at z=2.5 give radio 0.25 and height 0*0.75 +
                // 4*0.25 = 1.
                float radio = currentDistance / lenth;
                radio = Mathf.Abs(radio);

                height = (mTrackPaths[index].y) * (1 - radio) + (mTrackPaths[index + 1].y) * (radio);

				break;
            }
        }
        
        // When no segment holds pos, index ends at Count-1; with mIsCheck the first point's height
        // is used, otherwise the result stays 0.
        if (mIsCheck && index >= mTrackPaths.Count -1)
        {
            height = mTrackPaths[0].y;
        }

        return height;
    }

    /// <summary>
    /// Reads the live transforms rather than the mTrackPaths snapshot, so it reflects points moved
    /// after InitPath.
    /// </summary>
    public float GetPathMaxHeight()
    {
        // Starts at -9999 so any real point replaces it; with no points, -9999 is returned.
        float height = -9999.0f;

        for (int i = 0; i < mTrackRoutes.Count; i++)
        {
            if (height < mTrackRoutes[i].position.y)
            {
                height = mTrackRoutes[i].position.y;
            }
        }

        return height;
    }
}
