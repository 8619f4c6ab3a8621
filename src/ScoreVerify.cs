using System.Text;

/// <summary>
/// What a run's score is made of, to check the total against and to send with it (details):
/// per eVerifyEnum the sum of what was recorded during the run. Reset at the start of a run.
/// </summary>
public class ScoreVerify
{
    private static ScoreVerify instance;

    public static ScoreVerify Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ScoreVerify();
            }
            return instance;
        }
    }

    private float[] mValues = new float[(int)eVerifyEnum.eVerifyEnum_Max];

    public void Reset()
    {
        for (int i = 0; i < mValues.Length; i++)
        {
            mValues[i] = 0f;
        }
    }

    public void AddVeriftData(eVerifyEnum type, float value)
    {
        mValues[(int)type] += value;
    }

    /// <summary>
    /// The recorded values in eVerifyEnum order, as whole numbers joined by commas.
    /// </summary>
    public string GetDetailString()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < mValues.Length; i++)
        {
            if (i > 0)
            {
                builder.Append(',');
            }
            builder.Append((int)mValues[i]);
        }
        return builder.ToString();
    }

    /// <summary>
    /// A total is believed when it is not negative and not above what the recorded parts can
    /// give: the distance at the highest score rate of the run's mode, plus coins, combos, stars,
    /// other scores and the level's hp score, raised by the score addition (hundredths of a
    /// percent).
    /// </summary>
    public bool Verify(int totalScore)
    {
        float parts = mValues[(int)eVerifyEnum.eVerifyEnum_Distance] * MaxScorePerMeter()
            + mValues[(int)eVerifyEnum.eVerifyEnum_Coin]
            + mValues[(int)eVerifyEnum.eVerifyEnum_Combo]
            + mValues[(int)eVerifyEnum.eVerifyEnum_StarScore]
            + mValues[(int)eVerifyEnum.eVerifyEnum_OtherScore]
            + mValues[(int)eVerifyEnum.eVerifyEnum_LevelHpScore];
        float most = parts * (10000f + mValues[(int)eVerifyEnum.eVerifyEnum_ScoreAddition]) / 10000f;
        return totalScore >= 0 && totalScore <= most + 1f;
    }

    /// <summary>
    /// The highest score a metre gives: of the level's score ratios in level mode, else of the
    /// distance score table (TrackDistanceRate).
    /// </summary>
    private static float MaxScorePerMeter()
    {
        int[] rates = null;
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            FubenConfigData level;
            if (LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(GameLevelMgr.SharedInstance.LevelToPlay, out level))
            {
                rates = level.scoreRatios;
            }
        }
        else
        {
            TrackDistanceRateConfigData table;
            if (LoadConfigMgr.Instance.mDicTrackDistanceRateConfigData.TryGetValue((int)eDistanceRateState.eDistanceRateState_Score, out table))
            {
                rates = table.nRate;
            }
        }
        int most = 1;
        if (rates != null)
        {
            for (int i = 0; i < rates.Length; i++)
            {
                most = rates[i] > most ? rates[i] : most;
            }
        }
        return most;
    }
}
