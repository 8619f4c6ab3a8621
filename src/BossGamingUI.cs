/*
 * Draws the boss health bar over the boss on screen and shows the fight's elapsed time, distance
 * and kill target. The bar is split into two fill layers, and the target reads 1/1 once the lower
 * layer is empty.
 */
using UnityEngine;

public class BossGamingUI : MonoBehaviour
{
    [SerializeField]
    private GameObject mBloodObj;
    [SerializeField]
    private UISprite mTopSprite;
    [SerializeField]
    private UISprite mMiddleSprite;
    [SerializeField]
    private UISprite mSuccessSpt;
    [SerializeField]
    private UILabel mTargetLabel;
    [SerializeField]
    private UILabel mTimeValue;
    [SerializeField]
    private UILabel mDistanceValue;
    [SerializeField]
    private UILabel mBloodValue;

    public void ResetBlood()
    {
        NGUITools.SetActive(mSuccessSpt.gameObject, false);
        mTargetLabel.text = "0/1";
        UpdateBossBlood();
    }

    /// <summary>
    /// The top layer covers the upper half of totalBlood and the middle layer the lower half. With
    /// totalBlood 100, 80 health fills the middle layer fully and the top to 0.6, and 30 health
    /// leaves the top empty with the middle at 0.6. At 0 health the middle empties and the target
    /// is marked done. The half-way test uses integer division, so with 101 total it compares
    /// against 50.
    /// </summary>
    public void UpdateBossBlood()
    {
        int currentBlood = BossManager.Instance.GetBossCurrentBlood();
        mBloodValue.text = currentBlood + "/" + ISingleton<BossNetWork>.Instance.totalBlood;
        float progress = Mathf.Clamp(currentBlood * 1.0f / ISingleton<BossNetWork>.Instance.totalBlood, 0f, 1f);
        if (currentBlood > ISingleton<BossNetWork>.Instance.totalBlood / 2)
        {
            mMiddleSprite.fillAmount = 1f;
            mTopSprite.fillAmount = (currentBlood - ISingleton<BossNetWork>.Instance.totalBlood / 2f) / (ISingleton<BossNetWork>.Instance.totalBlood / 2f);
        }
        else
        {
            mTopSprite.fillAmount = 0f;
            mMiddleSprite.fillAmount = currentBlood * 2f / ISingleton<BossNetWork>.Instance.totalBlood;
        }
        if (mMiddleSprite.fillAmount > 0f)
        {
            NGUITools.SetActive(mSuccessSpt.gameObject, false);
            mTargetLabel.text = "0/1";
        }
        else
        {
            NGUITools.SetActive(mSuccessSpt.gameObject, true);
            mTargetLabel.text = "1/1";
        }
    }

    /// <summary>
    /// Projects the boss position through the game camera into viewport space, zeroes z and maps it
    /// to world space through the UI camera. It then shifts the bar by (-70, 110) in local space.
    /// Time and distance are shown floored to whole numbers.
    /// </summary>
    void Update()
    {
        Camera mainCamera = GameCamera.SharedInstance.GetComponent<Camera>();
        Vector3 targetBossPosition = mainCamera.WorldToViewportPoint(BossManager.Instance.GetBossPosition());
        targetBossPosition.z = 0;
        Camera UIcamera = UICamera.currentCamera;
        Vector3 btPos = UIcamera.ViewportToWorldPoint(targetBossPosition);
        mBloodObj.transform.position = btPos;
        mBloodObj.transform.localPosition += new Vector3(-70f, 110f, 0f);

        mTimeValue.text = "" + Mathf.FloorToInt(GameController.SharedInstance.mBossPlayTime);
        mDistanceValue.text = "" + Mathf.FloorToInt(GameController.SharedInstance.DistanceTraveled);
    }
}
