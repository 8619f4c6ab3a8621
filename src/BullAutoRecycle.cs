/*
 * Returns its bull to BullMgr once its renderer is seen by no camera.
 */
using UnityEngine;

public class BullAutoRecycle : MonoBehaviour
{
    [SerializeField]
    private BullObstacle DespwanChacheTran;

    void OnBecameInvisible()
    {
        BullMgr.DespwanBull(DespwanChacheTran);
    }


}
