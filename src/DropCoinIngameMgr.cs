using UnityEngine;

/// <summary>
/// The in-run counter of drop items picked up (IngameMainUI): shown while the drop event is on
/// for the run, levels by TrackPiece.LEVEL_SWITCH and endless runs (not PK) by ENDLESS_SWITCH.
/// </summary>
public class DropCoinIngameMgr : MonoBehaviour
{
    public UILabel mDropCoinNumLab;

    public void TryOpenDropCoinIngameUI()
    {
        ePlayGameMode mode = GameController.SharedInstance.mPlayGameMode;
        bool bOpen = (mode == ePlayGameMode.ePlayGameMode_Fuben && TrackPiece.LEVEL_SWITCH)
            || (mode == ePlayGameMode.ePlayGameMode_Endless && !GamePlayer.SharedInstance.mIsPVP && TrackPiece.ENDLESS_SWITCH);
        NGUITools.SetActive(gameObject, bOpen);
        if (bOpen)
        {
            SetDropCoinNum(GamePlayer.SharedInstance.RDropCount);
        }
    }

    public void SetDropCoinNum(int num)
    {
        mDropCoinNumLab.text = num.ToString();
    }

    public void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
