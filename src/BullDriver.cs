/*
 * Spawns one bull group through BullMgr when this driver is enabled during a running game, using
 * the serialized count, spacing and move type.
 */
using UnityEngine;
using System.Collections;

public class BullDriver : MonoBehaviour
{
    [SerializeField]
    private int groupCount = 3;//可能的bull 的个数.
    [SerializeField]
    private float distanceBetweenBull = 5f;//bull之间的间距
    [SerializeField]
    private eMoveForPlayer moveType;//bull的移动行为对象的类型
    private Transform groupChache;

    private TrackPiece OnPieceWhenSpawn;//驱动器生成时所处跑道对象


    void OnEnable() 
    {
        StartCoroutine(delaySpwan());
    }
    IEnumerator delaySpwan()
    {
        // Position, parent and game state are read at the end of the frame, not at enable time.
        // The parent's TrackPiece is passed on as the spawn piece.
        yield return new WaitForEndOfFrame();
        //游戏开始里面的obstacle才是active的
        if(GameController.SharedInstance != null && GameController.SharedInstance.IsGameStarted)
        {
            OnPieceWhenSpawn = transform.parent.GetComponent<TrackPiece>();
            BullMgr.SpwanBullGroup(transform.position, groupCount, moveType, distanceBetweenBull, OnPieceWhenSpawn);
        }
        
    }
}
