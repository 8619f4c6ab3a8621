using UnityEngine;

/// <summary>
/// Spawns the bulls that a BullDriver on a track piece asks for: a BullGroup object at the driver's
/// place, filled with bulls from the pool "BullPool" (the pool's first prefab, which carries a
/// BullObstacle), and takes them back. It also holds the bull-jump guide (shown until the player has
/// jumped from g_GuideJumpCount bulls running their way) and the camera framing of a jump from a
/// bull's back.
/// </summary>
public static class BullMgr
{
    /// <summary>
    /// True from the moment the swipe-up tip for a bull shows until the player lands.
    /// </summary>
    public static bool IsGuiding = false;
    /// <summary>
    /// Jumps from bulls running the player's way while the guide is unfinished.
    /// </summary>
    public static int s_CurGuide_Count = 0;

    private const string g_PoolName = "BullPool";
    private const float g_BullSpeed = 10f;
    private const int g_GuideJumpCount = 3;

    private static bool s_CameraChanged = false;
    private static float s_CameraDistance;
    private static float s_CameraHeight;

    public static void SpwanBullGroup(Vector3 pos, int count, eMoveForPlayer moveType, float disBetweenBull, TrackPiece onPiece)
    {
        GameObject go = new GameObject("BullGroup");
        go.transform.position = pos;
        BullGroup group = go.AddComponent<BullGroup>();
        float speed = moveType == eMoveForPlayer.eMoveForPlayer_Nor ? 0f : g_BullSpeed;
        group.OnSpwan(pos, count, speed, moveType, disBetweenBull, onPiece);
    }

    /// <summary>
    /// One bull at pos, facing the player's way; index is its place in the group. Null when there
    /// is no bull pool.
    /// </summary>
    public static Transform SpawnBull(Vector3 pos, float speed, eMoveForPlayer moveType, TrackPiece onPiece, int index = 0)
    {
        SpawnPool pool;
        if (!PoolManager.Pools.TryGetValue(g_PoolName, out pool))
        {
            return null;
        }
        Transform t = pool.Spawn(pool._perPrefabPoolOptions[0].prefab, pos, Quaternion.identity, true, false);
        t.GetComponent<BullObstacle>().OnSpwan(GamePlayer.SharedInstance.currentDirection, speed, moveType);
        return t;
    }

    public static void DespwanBull(BullObstacle bull)
    {
        BullGroup group = GetBullGroup(bull.transform);
        if (group != null)
        {
            group.DespwanBull(bull);
        }
        else if (bull.IsActive)
        {
            bull.OnDespwan();
        }
    }

    /// <summary>
    /// Puts a despawned bull back into the pool, and removes its group once the group is empty.
    /// </summary>
    public static void ReturnBull(BullObstacle bull)
    {
        Transform groupTrans = bull.transform.parent;
        SpawnPool pool;
        if (PoolManager.Pools.TryGetValue(g_PoolName, out pool))
        {
            pool.Despawn(bull.transform);
        }
        if (groupTrans != null && groupTrans.childCount == 0 && groupTrans.GetComponent<BullGroup>() != null)
        {
            Object.Destroy(groupTrans.gameObject);
        }
    }

    public static BullGroup GetBullGroup(Transform bull)
    {
        return bull.parent != null ? bull.parent.GetComponent<BullGroup>() : null;
    }

    /// <summary>
    /// Whether the bull guide still runs; it ends (and is saved) once the player has jumped from
    /// enough bulls.
    /// </summary>
    public static bool IsGuideOpen()
    {
        GameProfile profile = GameProfile.SharedInstance;
        if (!profile.IsGuideBullComplete && s_CurGuide_Count >= g_GuideJumpCount)
        {
            profile.IsGuideBullComplete = true;
            IsGuiding = false;
            profile.Serialize();
        }
        return !profile.IsGuideBullComplete;
    }

    /// <summary>
    /// Slows the game and shows the swipe-up tip (TutorialUI.BullTip ends both after its time); until the
    /// bull-jump guide has been seen, its picture too, which pauses the game until a touch closes it
    /// (UIDialogMgr) and saves it as seen.
    /// </summary>
    public static void ShowGuideTip()
    {
        IsGuiding = true;
        if (!GameProfile.SharedInstance.bIsGuideJumpFromBull)
        {
            PELRIMEXNewbieGuideMgr.Instance.OpenBullGuide();
        }
        TutorialUI tip = IngameUIMgr.Instance.mTurorialUI;
        if (tip != null)
        {
            tip.BullTip(TouchDirection.eUp, 1f);
        }
    }

    /// <summary>
    /// Pulls the camera to the given follow distance and height for a jump from a bull; the first
    /// call after a reset keeps the values that ResetCamera puts back.
    /// </summary>
    public static void CameraAnim(float distance, float height)
    {
        GameCamera cam = GameCamera.SharedInstance;
        if (!s_CameraChanged)
        {
            s_CameraDistance = cam.RunFollowDistance;
            s_CameraHeight = cam.RunFollowHeight;
            s_CameraChanged = true;
        }
        cam.RunFollowDistance = distance;
        cam.RunFollowHeight = height;
    }

    public static void ResetCamera()
    {
        if (!s_CameraChanged)
        {
            return;
        }
        s_CameraChanged = false;
        GameCamera.SharedInstance.RunFollowDistance = s_CameraDistance;
        GameCamera.SharedInstance.RunFollowHeight = s_CameraHeight;
    }
}
