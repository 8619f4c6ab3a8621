/*
 * Pairs one sign-in ID with the award ID for that day.
 */
using UnityEngine;

public class SignInBasicRewardData
{
    //当前的签到ID
    public int nSignInID;

    //当前签到天的奖励
    public int nAwardID;
}
