using UnityEngine;

/// <summary>
/// The older in-game UI entry (GameController.IsStartOldUI): the cameras coins fly between and the
/// blink speed of the power-up glow.
/// </summary>
public class UIManager
{
    /// <summary>
    /// The in-game view: the game camera and the UI camera.
    /// </summary>
    public class InGameViewController
    {
        public Camera MainGameCamera
        {
            get { return GameCamera.SharedInstance.mMainCamera; }
        }

        public Camera myCamera
        {
            get { return UIDialogMgr.Instance.mUICamer; }
        }
    }

    private static UIManager sharedInstance;

    public static UIManager SharedInstance
    {
        get
        {
            if (sharedInstance == null)
            {
                sharedInstance = new UIManager();
            }
            return sharedInstance;
        }
    }

    public InGameViewController inGameVC = new InGameViewController();

    /// <summary>
    /// Blinks per second of the glow shown while a power-up is active.
    /// </summary>
    public float PowerGlowBlinkSpeed = 1f;

    public void SetPowerGlowBlinkSpeed(float speed)
    {
        PowerGlowBlinkSpeed = speed;
    }
}
