/*
 * Spawns the obstacle group chosen by obstacleGroupChoose, loaded from Resources by its enum name,
 * as a child at this object's origin. On its first Update it sends ExcuteDection, and
 * EnableDropScript when enableDropByState is set, up the hierarchy to any ObstacleDection on an
 * ancestor. Each manager sends these once, so a piece holding several managers runs detection once
 * per manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObstaclesMgr : MonoBehaviour
{
    private static string strObstacleGroup = "Obstacle/obstacleGroup/";
    public ObstacleGroupTypeItem obstacleGroupChoose;
    public GameObject obstacleGameObject;
    [SerializeField]
    private bool enableDropByState;
    private bool bInited;
    private List<Obstacle> allObstacleList;
    private List<Obstacle> baseObstacleList;
    private TrackPiece piece;

    private void Start()
    {
        this.Initial();
        this.bInited = false;
    }

    /// <summary>
    /// Looks only at direct children and adds matches to transList without clearing it, so results
    /// from several calls pile up.
    /// </summary>
    public static void GetObstacleGroupTypeItemTrans(UnityEngine.Transform trans, ObstacleGroupTypeItem type, List<UnityEngine.Transform> transList)
    {
        UnityEngine.Transform trans2 = null;
        ObstaclesMgr component = null;
        for (int i = 0; i < trans.childCount; i++)
        {
            trans2 = trans.GetChild(i);
            component = trans2.GetComponent<ObstaclesMgr>();
            if (component != null && component.obstacleGroupChoose == type)
            {
                transList.Add(trans2);
            }
        }
    }

    public void Initial()
    {
        // Nothing is spawned for the none group, or when the first queued NPC player has
        // obstacleDisappear set.
        if (this.obstacleGroupChoose == ObstacleGroupTypeItem.none || (NPCPlayer.QueuedNPCPlayers != null && NPCPlayer.QueuedNPCPlayers.Count > 0 && NPCPlayer.QueuedNPCPlayers[0].obstacleDisappear))
        {
            return;
        }
        // The resource path is the group folder plus the enum member's name, so each enum name
        // must match a prefab name.
        string str = ObstaclesMgr.strObstacleGroup + Enum.GetName(typeof(ObstacleGroupTypeItem), this.obstacleGroupChoose);
        UnityEngine.Object @object = Resources.Load(str);
        if (@object != null)
        {
            this.obstacleGameObject = (UnityEngine.Object.Instantiate(@object) as GameObject);
            UnityEngine.Transform transform = this.obstacleGameObject.transform;
            transform.parent = base.gameObject.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
        else
        {
            Debug.LogError("error===============================================不存在障碍组合体=" + this.obstacleGroupChoose.ToString());
            Debug.LogError("error===============================================路径=" + str);
            // Debug.Break pauses the editor so the missing group is seen at once;
            // obstacleGameObject stays unset.
            Debug.Break();
        }
    }

    private void Update()
    {
        if (!this.bInited)
        {
            // SendMessageUpwards reaches this object and all its ancestors, and
            // DontRequireReceiver allows a manager outside any detecting piece.
            base.SendMessageUpwards("ExcuteDection", SendMessageOptions.DontRequireReceiver);
            if (this.enableDropByState)
            {
                base.SendMessageUpwards("EnableDropScript", SendMessageOptions.DontRequireReceiver);
            }
            // Set after the first send so detection is not requested again; Start resets it, so
            // sending waits for the first Update after Start.
            this.bInited = true;
        }
    }
}
