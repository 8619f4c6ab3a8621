using UnityEngine;

/// <summary>
/// The opponent's ghost in a PVP run. It runs beside the player while the run goes on, earning
/// 100 points a second (PVPLogic delays a pending result one second per 100 points the
/// ghost still lacks), and scores what the player passes on the track: the coins and stars that
/// MyBonusItem hands it, the obstacles the player smashes, the name tags torn (1000, as for the
/// player) and the boosts it picks up (one point per unit of boost distance). The boost and the
/// torn tag show their bubbles on PVPPlayUI. PVPLogic reads CurrentEnemyScore when the result is
/// committed and then calls ResetData.
/// </summary>
public class PVPEnemyAI : ISingleton<PVPEnemyAI>
{
    private const float g_ScorePerSecond = 100f;
    private const int g_ObstacleScore = 50;
    private const int g_TearCardScore = 1000;

    private float mRunScore = 0f;
    private int mBonusScore = 0;
    private int mShownScore = -1;

    public int CurrentEnemyScore
    {
        get { return (int)mRunScore + mBonusScore; }
    }

    void Update()
    {
        GamePlayer player = GamePlayer.SharedInstance;
        GameController controller = GameController.SharedInstance;
        if (player == null || controller == null || !player.mIsPVP
            || !controller.IsGameStarted || controller.IsPaused || player.IsDead)
        {
            return;
        }
        mRunScore += g_ScorePerSecond * Time.deltaTime;
        ShowScore();
    }

    public void AddCoinScore(int value)
    {
        AddScore(value);
    }

    public void AddStarScore(int value)
    {
        AddScore(value);
    }

    public void AddObstacleScore()
    {
        AddScore(g_ObstacleScore);
    }

    public void AddTearCardScore()
    {
        AddScore(g_TearCardScore);
        PVPPlayUI.Instance.ShowEffect(7);
    }

    public void AddBoost(float distance)
    {
        AddScore((int)distance);
        PVPPlayUI.Instance.ShowEffect(6);
    }

    public void ResetData()
    {
        mRunScore = 0f;
        mBonusScore = 0;
        mShownScore = -1;
    }

    private void AddScore(int value)
    {
        mBonusScore += value;
        ShowScore();
    }

    private void ShowScore()
    {
        int score = CurrentEnemyScore;
        if (score != mShownScore)
        {
            mShownScore = score;
            IngameUIMgr.Instance.PVP_SetEnemyScore(score);
        }
    }
}
