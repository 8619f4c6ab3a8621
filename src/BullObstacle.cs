using UnityEngine;

/// <summary>
/// A bull that BullMgr spawns into a BullGroup. It stands where it was put until the player comes
/// within g_StartMoveDistance, when its whole group starts; then it runs straight on at its speed,
/// the player's way (eMoveForPlayer_Same) or towards the player (eMoveForPlayer_Reverse); an
/// eMoveForPlayer_Nor bull stays. Nothing moves while the game is paused or the player is dead.
/// While the bull guide runs, a bull running the player's way shows GuideEffect, and the swipe-up tip
/// comes once the player is close behind it; the player's jump from its back turns the effect off.
/// BullAutoRecycle despawns it once it is out of sight.
/// </summary>
public class BullObstacle : MonoBehaviour
{
    public eMoveForPlayer moveType = eMoveForPlayer.eMoveForPlayer_Nor;
    public bool bStartMove = false;
    public GameObject GuideEffect;

    // The same value as BullGroup.startMoveDistanceFromPlayer.
    private const float g_StartMoveDistance = 30f;
    private const float g_GuideTipDistance = 8f;

    private bool mIsActive = false;
    private float mSpeed = 0f;

    public bool IsActive
    {
        get { return mIsActive; }
    }

    /// <summary>
    /// playerDir is the player's running direction: a bull running the player's way faces along
    /// it, the others face the player.
    /// </summary>
    public void OnSpwan(Vector3 playerDir, float speed, eMoveForPlayer type)
    {
        moveType = type;
        mSpeed = speed;
        transform.forward = type == eMoveForPlayer.eMoveForPlayer_Same ? playerDir : -playerDir;
        bStartMove = false;
        mIsActive = true;
        GuideEffectToggle(type == eMoveForPlayer.eMoveForPlayer_Same && BullMgr.IsGuideOpen());
    }

    public void GuideEffectToggle(bool bShow)
    {
        if (GuideEffect != null)
        {
            GuideEffect.SetActive(bShow);
        }
    }

    void Update()
    {
        if (!mIsActive || GameController.SharedInstance.IsPaused || GamePlayer.SharedInstance.IsDead)
        {
            return;
        }

        // Signed distance ahead of the player along the player's facing.
        Transform player = GamePlayer.SharedInstance.transform;
        float distance = Vector3.Dot(player.forward, transform.position - player.position);

        if (!bStartMove && distance < g_StartMoveDistance)
        {
            BullGroup group = BullMgr.GetBullGroup(transform);
            if (group != null)
            {
                group.OnStartMove();
            }
            else
            {
                bStartMove = true;
            }
        }

        if (bStartMove && moveType != eMoveForPlayer.eMoveForPlayer_Nor)
        {
            transform.position += transform.forward * mSpeed * Time.deltaTime;
        }

        if (GuideEffect != null && GuideEffect.activeSelf && !BullMgr.IsGuiding
            && distance > 0f && distance < g_GuideTipDistance && BullMgr.IsGuideOpen())
        {
            BullMgr.ShowGuideTip();
        }
    }

    public void OnDespwan()
    {
        mIsActive = false;
        bStartMove = false;
        GuideEffectToggle(false);
        BullMgr.ReturnBull(this);
    }
}
