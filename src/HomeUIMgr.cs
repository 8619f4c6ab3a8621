/// <summary>
/// The home screen as the drop event addresses it (EndlessRankNetwork): the play mode picked on the
/// character select screen, and that screen's drop board button for the endless run.
/// </summary>
public class HomeUIMgr
{
    private static HomeUIMgr instance;

    public static HomeUIMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HomeUIMgr();
            }
            return instance;
        }
    }

    private ePlayGameMode mSelectMode;

    /// <summary>
    /// Picks the mode whose buttons the home screen offers.
    /// </summary>
    public void onCharacterSelect(ePlayGameMode mode)
    {
        mSelectMode = mode;
    }

    /// <summary>
    /// In the endless run mode, shows the drop board button (EndlessRankNetwork hides it again when
    /// the event is gone).
    /// </summary>
    public void OnClickRankBtnInEndlessRunModel()
    {
        if (mSelectMode == GlobalConfig.INFINITY_MODE)
        {
            WndCharacterSelectUIMgr.Instance.UpdateRankBtnState(true);
        }
    }
}
