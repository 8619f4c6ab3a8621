/*
 * Maps each period's key to its award value for one sign-in index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignInAccumulateRewardData
{
    public int nSignInIndex;
    public Dictionary<int, int> dicPeriodicAwardData;
}
