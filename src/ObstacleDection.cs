/*
 * Sets the turn direction of the turning obstacles on the TrackPiece this sits on, from where each
 * one lies across the piece. An ObstaclesMgr below sends ExcuteDection up the hierarchy; it turns
 * on every manager's spawned group and then runs the pass over the base obstacles. The pass first
 * gives each obstacle a direction from its own side of the track. It then looks at pairs in the
 * same row, and an obstacle in the middle lane takes its direction from its partner. The overload
 * that takes a list runs the same two passes on the transforms it is given.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleDection : MonoBehaviour
{
    /// <summary>
    /// Its position, forward and right axes are the frame for every row and lane test; Awake
    /// overwrites the inspector value with the TrackPiece on this same object.
    /// </summary>
    public TrackPiece piece;
    private bool bInited;
    private List<Obstacle> allObstacleList;
    private List<Obstacle> baseObstacleList;
    private List<ObstaclesMgr> mgrList;

    private void Awake()
    {
        this.piece = base.GetComponent<TrackPiece>();
    }

    /// <summary>
    /// Depth-first, parent before children, and the start transform itself is included; GetChild
    /// also reaches inactive children, so components on hidden objects are collected too.
    /// </summary>
    private void GetAllComponentsInChildren<T>(Transform ts, ref List<T> list) where T : Component
    {
        T component = ts.GetComponent<T>();
        if (component != null)
        {
            list.Add(component);
        }
        if (ts.childCount > 0)
        {
            for (int i = 0; i < ts.childCount; i++)
            {
                this.GetAllComponentsInChildren<T>(ts.GetChild(i), ref list);
            }
        }
    }

    /// <summary>
    /// Turns on the spawned group of every ObstaclesMgr under this piece before running detection,
    /// so the obstacles inside those groups can be found and set.
    /// </summary>
    public void ExcuteDection()
    {
        this.mgrList = new List<ObstaclesMgr>();
        this.GetAllComponentsInChildren<ObstaclesMgr>(base.transform, ref this.mgrList);
        using (List<ObstaclesMgr>.Enumerator enumerator = this.mgrList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.obstacleGameObject != null)
                {
                    NGUITools.SetActive(enumerator.Current.obstacleGameObject, true);
                }
            }
        }
        this.ExcuteObstacleDection();
    }

    /// <summary>
    /// Same two passes as the overload without parameters, but over the given transforms instead of
    /// a search below this object, and with no base-obstacle filter; only entries with a turnToLeft
    /// or turnToRight collider child take part.
    /// </summary>
    public void ExcuteObstacleDection(List<PackageTrackTransData> obstacles)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < obstacles.Count; i++)
        {
            EnemyColliderType componentInChildren = obstacles[i].mTrans.GetComponentInChildren<EnemyColliderType>();
            if (componentInChildren != null && (componentInChildren.colliderType == ColliderType.turnToLeft || componentInChildren.colliderType == ColliderType.turnToRight))
            {
                list.Add(obstacles[i].mTrans);
            }
        }
        for (int j = 0; j < list.Count; j++)
        {
            this.updateColliderTypeByPosition(list[j].transform);
        }
        // Tests every unordered pair once (k < l); when both share a row, only a middle-lane
        // member is changed, turning right if the partner is on the left (index 2) and left
        // otherwise.
        for (int k = 0; k < list.Count - 1; k++)
        {
            for (int l = k + 1; l < list.Count; l++)
            {
                if (this.AtSameLine(list[k], list[l]))
                {
                    // If both are in the middle, the first one is changed to turnToLeft, because
                    // its partner's index is 1 and not 2.
                    if (this.GetTraceIndex(list[k].transform) == 1)
                    {
                        list[k].GetComponentInChildren<EnemyColliderType>().colliderType = ((this.GetTraceIndex(list[l].transform) != 2) ? ColliderType.turnToLeft : ColliderType.turnToRight);
                    }
                    else if (this.GetTraceIndex(list[l].transform) == 1)
                    {
                        list[l].GetComponentInChildren<EnemyColliderType>().colliderType = ((this.GetTraceIndex(list[k].transform) != 2) ? ColliderType.turnToLeft : ColliderType.turnToRight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds both lists on each call, so obstacles spawned since the last call are picked up.
    /// </summary>
    public void ExcuteObstacleDection()
    {
        this.baseObstacleList = new List<Obstacle>();
        this.allObstacleList = new List<Obstacle>();
        this.GetAllComponentsInChildren<Obstacle>(base.transform, ref this.allObstacleList);
        using (List<Obstacle>.Enumerator enumerator = this.allObstacleList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Obstacle current = enumerator.Current;
                EnemyColliderType componentInChildren = current.GetComponentInChildren<EnemyColliderType>();
                // Only base obstacles whose collider is already set to one of the two turn types
                // are kept; every other collider type is left alone.
                if (current.isBaseObstacles() && componentInChildren != null && (componentInChildren.colliderType == ColliderType.turnToLeft || componentInChildren.colliderType == ColliderType.turnToRight))
                {
                    this.baseObstacleList.Add(current);
                }
            }
        }
        // First pass: every kept obstacle turns right if it lies on the left of the piece and left
        // otherwise, so middle-lane ones start as turnToLeft.
        for (int i = 0; i < this.baseObstacleList.Count; i++)
        {
            this.updateColliderTypeByPosition(this.baseObstacleList[i].transform);
        }
        // Second pass overrides the first for middle-lane obstacles that share a row; for example,
        // a middle one with a left-lane partner ends as turnToRight.
        for (int j = 0; j < this.baseObstacleList.Count - 1; j++)
        {
            for (int k = j + 1; k < this.baseObstacleList.Count; k++)
            {
                if (this.AtSameLine(this.baseObstacleList[j].transform, this.baseObstacleList[k].transform))
                {
                    if (this.GetTraceIndex(this.baseObstacleList[j].transform) == 1)
                    {
                        this.baseObstacleList[j].GetComponentInChildren<EnemyColliderType>().colliderType = ((this.GetTraceIndex(this.baseObstacleList[k].transform) != 2) ? ColliderType.turnToLeft : ColliderType.turnToRight);
                    }
                    else if (this.GetTraceIndex(this.baseObstacleList[k].transform) == 1)
                    {
                        this.baseObstacleList[k].GetComponentInChildren<EnemyColliderType>().colliderType = ((this.GetTraceIndex(this.baseObstacleList[j].transform) != 2) ? ColliderType.turnToLeft : ColliderType.turnToRight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls AddDropObstacleScript on every Obstacle below this object, inactive ones included,
    /// because it uses the same recursive search.
    /// </summary>
    public void EnableDropScript()
    {
        List<Obstacle> list = new List<Obstacle>();
        this.GetAllComponentsInChildren<Obstacle>(base.transform, ref list);
        using (List<Obstacle>.Enumerator enumerator = list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                enumerator.Current.AddDropObstacleScript();
            }
        }
    }

    /// <summary>
    /// Two obstacles count as one row when their separation, projected on the piece's forward axis,
    /// is under 0.01 units, whatever their sideways gap.
    /// </summary>
    private bool AtSameLine(Transform x, Transform y)
    {
        float f = Vector3.Dot(y.transform.position - x.transform.position, this.piece.transform.forward);
        bool result = Mathf.Abs(f) < 0.01f;
        return result;
    }

    /// <summary>
    /// Returns 1 for the middle, 2 for the left side and 0 for the right side of the piece.
    /// </summary>
    private int GetTraceIndex(Transform x)
    {
        // The offset is normalized before the dot product, so the test works on the angle from the
        // piece origin: a local offset of (-2, 0, 10) gives about -0.196, so 2; one of (0.05, 0,
        // 10) gives 0.005, so 1.
        float f = Vector3.Dot((x.transform.position - this.piece.transform.position).normalized, this.piece.transform.right);
        if (Mathf.Abs(f) < 0.01f)
        {
            return 1;
        }
        if (f < 0f)
        {
            return 2;
        }
        return 0;
    }

    /// <summary>
    /// Applies the first-pass rule to one obstacle, so index 2 gives turnToRight and 0 or 1 gives
    /// turnToLeft; it logs an error and changes nothing when no EnemyColliderType is below it.
    /// </summary>
    private void updateColliderTypeByPosition(Transform o)
    {
        EnemyColliderType componentInChildren = o.GetComponentInChildren<EnemyColliderType>();
        if (componentInChildren == null)
        {
            Debug.LogError("The Base Obstacle should own a EnemyColliderType");
            return;
        }
        componentInChildren.colliderType = ((this.GetTraceIndex(o) != 2) ? ColliderType.turnToLeft : ColliderType.turnToRight);
    }
}
