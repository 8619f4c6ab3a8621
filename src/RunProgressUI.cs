/*
 * Drives a distance progress bar. OpenLevelRunProgressUI stores the target distance and starts
 * tracking, and each frame Update fills the bar and moves a tag by the share of
 * GameController.DistanceTraveled already covered, labelling the metres that remain.
 */
using UnityEngine;

public class RunProgressUI : MonoBehaviour 
{
    private bool bActiveRunProgress = false;
    private float mDestination;

    [SerializeField]
    private UISprite mForeGroundBg;
    [SerializeField]
    private UISprite mTagSpr;
    [SerializeField]
    private UILabel mTipLabel;

    /// <summary>
    /// Only x changes after startup; the tag keeps y 14 and z 0.
    /// </summary>
    private Vector3 mTagPos = new Vector3(-170, 14, 0);

    private const int x_Start_Pos = -178;

    void Update()
    {
        if (bActiveRunProgress)
        {
            float progressRadio = GameController.SharedInstance.DistanceTraveled / mDestination;

            // Past the destination the ratio exceeds 1 and the bar stays at its last drawn value;
            // a destination of 0 makes the ratio infinite or NaN, so nothing is drawn.
            if (progressRadio <= 1)
            {
                SetProgressBar(progressRadio);                

                // Distance is truncated before subtracting, so destination 1000 and 250.7
                // travelled give 750m.
                mTipLabel.text = (mDestination - (int)GameController.SharedInstance.DistanceTraveled) + "m";
            }
        }
    }

    public void OpenLevelRunProgressUI(int nRunDestination)
    {
        gameObject.SetActive(true);
        mDestination = nRunDestination;
        bActiveRunProgress = true;
    }

    private void SetProgressBar(float ratio)
    {
        mForeGroundBg.fillAmount = ratio;
        // With a bar width of 356 and ratio 0.25, the tag x is -178 + 89 = -89.
        mTagPos.x = x_Start_Pos + mForeGroundBg.width * ratio;
        mTagSpr.transform.localPosition = mTagPos;
    }

    public void CloseRunProgressBar()
    {
        bActiveRunProgress = false;
        gameObject.SetActive(false);
    }


}
