/*
 * Owns a group of bulls. OnSpwan asks BullMgr for each bull and parents the ones returned under
 * this object, and OnStartMove flags every child bull to move. DespwanBull defers a bull's
 * OnDespwan to the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class BullGroup : MonoBehaviour
{
    [HideInInspector]
    public float distanceBetweenBulls = 5f;//bulls 之间的距离
    bool bIsQuit = false;
    const float startMoveDistanceFromPlayer = 30f;//initiate this value 

    public void OnStartMove()
    {
        int childCount = transform.childCount;//number of bulls

        for (int i = 0; i < childCount; ++i)
        {
            BullObstacle bull = transform.GetChild(i).GetComponent<BullObstacle>();
            // Children without a BullObstacle are skipped.
            if (bull != null) bull.bStartMove = true;
        }
    }

    Transform playerTrans { get { return GamePlayer.SharedInstance.transform; } }

    public void OnSpwan(Vector3 pos, int spwanCount, float bullSpeed, eMoveForPlayer moveType, float disBetweenBull, TrackPiece OnPieceWhenSpawn)
    {
        //取得当前的基准方向
        Vector3 dir2startpos = Vector3.zero;
        Vector3 fromPosToPlayerDir = Vector3.zero;
        distanceBetweenBulls = disBetweenBull;

        Vector3 dir2player = GamePlayer.SharedInstance.currentDirection;

        GameModeSubwayRoad sectionMode = TrackPiece.GetChangeTrackState(transform, OnPieceWhenSpawn);//获取跑道改变状态

        // A single bull spawns exactly at pos with no offset, and a count of 0 or less spawns
        // nothing.
        if (spwanCount == 1)
        {
            Transform t = BullMgr.SpawnBull(pos, bullSpeed, moveType, OnPieceWhenSpawn);

            if (t != null)
            {
                t.parent = transform;
            }
        }
        else
        {
            for (int i = 0; i < spwanCount; i++)
            {
                // Example with spacing 5 and three bulls: the offsets are 0, 5 and 10 along the
                // player's direction. Each bull is also shifted by -1.7, 0 or 1.7 along the
                // player's right, since the integer Range excludes 2.
                dir2startpos = dir2player.normalized * disBetweenBull * i;
                fromPosToPlayerDir = UnityEngine.Random.Range(-1, 2) * playerTrans.right * 1.7f;
                Transform t = BullMgr.SpawnBull(pos + dir2startpos + fromPosToPlayerDir, bullSpeed, moveType, OnPieceWhenSpawn, i);

                // BullMgr may return null, and only the returned bulls are parented and so reached
                // by OnStartMove.
                if (t != null)
                {
                    t.parent = transform;
                }
            }
        }
    }

    public void DespwanBull(BullObstacle bull)
    {
        //当application在退出时调用despawn函数，会在进入运行状态的时候报出Despawn the Bulls when Application quit的错误
        if (!bIsQuit && bull.IsActive) StartCoroutine(WaitForOneFrameDespwan(bull));
    }
    void OnApplicationQuit()
    {
        bIsQuit = true;
    }

    IEnumerator WaitForOneFrameDespwan(BullObstacle bull)
    {
        yield return new WaitForEndOfFrame();
        bull.OnDespwan();
    }

}
