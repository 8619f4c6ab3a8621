/// <summary>
/// Tuning of the power-ups shared by every pickup.
/// </summary>
public class BonusItemProtoData
{
    private static BonusItemProtoData sharedInstance;

    public static BonusItemProtoData SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = new BonusItemProtoData();
            }
            return sharedInstance;
        }
    }

    /// <summary>
    /// A boost starts slowing down when this much of its distance is left.
    /// </summary>
    public int BoostStartSlowDownDistance = 40;

    /// <summary>
    /// Squared radius in which the magnet pulls coins (7 units).
    /// </summary>
    public float VacuumRangeRadius2 = 49f;
}
