/*
 * Each frame while the game controller exists, moves this object sideways to match the lane the
 * player aims at, keeping its local y and z as they are.
 */
using UnityEngine;

public class AdjustWindOffset : MonoBehaviour
{
    /// <summary>
    /// Reading this property also copies the current localPosition into mLocalPositon, so the check
    /// in Update refreshes y and z before x is overwritten.
    /// </summary>
    private GameController gameController
    {
        get
        {
            this.mLocalPositon = base.transform.localPosition;
            return GameController.SharedInstance;
        }
    }

    private Vector3 mLocalPositon;

    private void Update()
    {
        if (gameController)
        {
            switch (gameController.CurrentPlayerAimLocation)
            {
                case GameModeSubwayRoad.Left:
                    this.mLocalPositon.x = 0.3f;
                    break;
                case GameModeSubwayRoad.Right:
                    this.mLocalPositon.x = -0.3f;
                    break;
                case GameModeSubwayRoad.Middle:
                    this.mLocalPositon.x = 0f;
                    break;
            }
            base.transform.localPosition = this.mLocalPositon;
        }
    }
}
