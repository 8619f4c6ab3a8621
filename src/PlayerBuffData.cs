/*
 * Holds a buff's prop function type, which defaults to the Max value, and a float fTimeliness that
 * starts at 0.
 */
using UnityEngine;

public class PlayerBuffData
{
    public ePropFuctionType functionType = ePropFuctionType.ePropFuctionType_Max;
    public float fTimeliness = 0f;
}
