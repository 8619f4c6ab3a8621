/*
 * World map dialog that owns the map background, level chooser, unlock popup and drag hint. On
 * first access, Instance loads the dialog through UIDialogMgr and caches its component.
 * OpenBackGroundUI shows the map, shows the tutorial hand based on level 300001, and opens the
 * drag hint when that level is chosen and the drag gate is on. OpenChooseLevelUI turns the gate
 * off and closes the hint at once.
 */
using UnityEngine;

public class WorldMapUIMgr : UIBaseDialog 
{
    private static WorldMapUIMgr instance;
    public static WorldMapUIMgr Instance {
        get {
            if (instance == null) {
                GameObject go = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_WorldMapUIMgr);
                instance = go.GetComponent<WorldMapUIMgr>();
            }
            return WorldMapUIMgr.instance;
        }
    }

    public WorldMapBgUI   	backGroundUI;
    public ChooseLevelUI    mChooseLevelUI;
    public FuncOpenPopUI    mFuncOpenPopUI;
    public DragMapTips mDragMapTips;

    public void OpenBackGroundUI() {
        // Back from the shop reopens this background.
        PELRIMEXShopMgr.Instance.mPELRIMEXShopMainUI.PreWindowCallBack = OpenBackGroundUI;
        backGroundUI.OpenBackGroundUI();
        UIDialogMgr.Instance.mCurrentDialog = instance;
        LevelInfoMgr.ShareInstance.OpenLevelInfoMgr();
        WndCharacterSelectUIMgr.Instance.OpenBg(false);

        LevelStats levelStats = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);

        // The hand points without a target on the map screen. OpenChooseLevelUI points it at the
        // normal pass button instead.
        if (levelStats.bIsFirstPass) {
            PELRIMEXTutorialHandClick.Instance.Open(null, false, eFingerDirection.eFingerDirection_Down);
        } else {
            PELRIMEXTutorialHandClick.Instance.Close();
        }

        int currItem = GameLevelMgr.SharedInstance.LevelToPlay;
        // The drag hint opens only for level 300001 while the gate is on.
        if (currItem == 300001 && DragMapTips.bCanMapDrag) {
            OpenDragMapTips();
        }
    }

    public void OpenChooseLevelUI() {
        mChooseLevelUI.OpenChooseLevelUI();
        LevelStats levelStats = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);
        if (levelStats.bIsFirstPass) {
            PELRIMEXTutorialHandClick.Instance.Open(mChooseLevelUI.NormalPassBtn, false, eFingerDirection.eFingerDirection_Down);
            mChooseLevelUI.UpdateNormalPassBtn(true);
        } else {
            PELRIMEXTutorialHandClick.Instance.Close();
            mChooseLevelUI.UpdateNormalPassBtn(false);
        }

        if (DragMapTips.bCanMapDrag) {
            // The gate is cleared first, but the zero-delay close still rewrites it from
            // DragMapTips.complete.
            DragMapTips.bCanMapDrag = false;
            Instance.CloseDragTips(0);
        }
    }

    public void RealUpdateRankUI() {
        if (mChooseLevelUI != null) {
            mChooseLevelUI.RealUpdateLevelRankUI();
        }
    }

    public void CloseChooseLevelUI() {
        mChooseLevelUI.CloseChooseLevelUI();
    }

    /// <summary>
    /// Hides the background and the level chooser, then shows the character select background
    /// again.
    /// </summary>
    public override void CloseDialog() {
        backGroundUI.CloseUI();

        CloseChooseLevelUI();

        WndCharacterSelectUIMgr.Instance.OpenBg(true);
    }

    public void OpenFuncOpenUI(FuncOpenPopUI.GuideMode mode) {
        // If a child reference is missing, these methods do nothing.
        if (mFuncOpenPopUI != null) {
            mFuncOpenPopUI.Open(mode);
        }
    }

    public void CloseFuncOpenUI() {
        if (mFuncOpenPopUI != null) {
            mFuncOpenPopUI.Close();
        }
    }

    public void OpenDragMapTips() {
        if (mDragMapTips != null) {
            mDragMapTips.OpenTips();
        }
    }

    public void CloseDragTips(float DelayTime) {
        if (mDragMapTips != null) {
            mDragMapTips.Close(DelayTime);
        }
    }
}
