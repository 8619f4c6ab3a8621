/*
 * Maps the three eFatWomanState values to the Animation clips "Wait", "BearUp" and "BearDown", so
 * a state can play its clip, read the clip's length or set its speed. Any other state is ignored.
 */
using UnityEngine;

public class FatWomanContorl : MonoBehaviour
{
    public Animation mAnimControl;


    eFatWomanState mCurrentState = eFatWomanState.eFatWomanState_Wait;

    public void SetFatWomanState(eFatWomanState state)
    {
        mCurrentState = state;

        if (mCurrentState == eFatWomanState.eFatWomanState_Wait)
        {
            mAnimControl.Play("Wait");
        }
        else if (mCurrentState == eFatWomanState.eFatWomanState_BearUp)
        {
            mAnimControl.Play("BearUp");
        }
        else if (mCurrentState == eFatWomanState.eFatWomanState_BearDown)
        {
            mAnimControl.Play("BearDown");
        }
    }

    /// <summary>
    /// Returns the clip length in seconds, or 0 for a state with no mapped clip.
    /// </summary>
    public float GetFatWomanAnimtionTime(eFatWomanState state)
    {
        float ret = 0;

        if (state == eFatWomanState.eFatWomanState_Wait)
        {
            ret = mAnimControl["Wait"].length;
        }
        else if (state == eFatWomanState.eFatWomanState_BearUp)
        {
            ret = mAnimControl["BearUp"].length;
        }
        else if (state == eFatWomanState.eFatWomanState_BearDown)
        {
            ret = mAnimControl["BearDown"].length;
        }
        return ret;
    }

    /// <summary>
    /// Sets the speed on the clip's AnimationState, so it applies to later plays of that clip as
    /// well.
    /// </summary>
    public void SetFatWomanAnimtionSpeed(eFatWomanState state, float speed)
    {
        if (state == eFatWomanState.eFatWomanState_Wait)
        {
            mAnimControl["Wait"].speed = speed;
        }
        else if (state == eFatWomanState.eFatWomanState_BearUp)
        {
            mAnimControl["BearUp"].speed = speed;
        }
        else if (state == eFatWomanState.eFatWomanState_BearDown)
        {
            mAnimControl["BearDown"].speed = speed;
        }
    }

}
