/*
 * Drives the world-map level buttons. When opened, it builds ten cloned digit materials, spawns
 * one LevelItem per anchor transform, fills each item from the level config and player progress,
 * and rotates the map toward the highest open level. The number materials must exist before the
 * items are spawned, because each LevelItem asks the shared instance for its digit materials
 * during setup. While the object is active, Update reads a single ended touch and raycasts it from
 * the map camera. When no blocking panel is visible, a hit on a level-tagged collider goes to the
 * level selection logic.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelInfoMgr : MonoBehaviour
{
    public Camera WorldMapCamera;
    private bool mClickFlag = false;
    public GameObject mLevelItemSource;
    public Material ButtonNormalMtl;
    public Material ButtonGrayMtl;
    public Material NumberMaterial;

    public Transform[] LevelItemPositions;


    private GameObject mObjClicked = null;
    private List<Material> mCloneNumberMaterials = new List<Material>();

    private const float UNIT_OFFSET_X = 0.2f;
    private const float UNIT_OFFSET_Y = -0.33f;
    private Vector2 mTexOffset = Vector2.zero;

    private List<LevelItem> mLevelItemLst = new List<LevelItem>();

    /// <summary>
    /// Assigned in Awake, so the last instance to awake is the one other scripts reach.
    /// </summary>
    public static LevelInfoMgr ShareInstance = null;

    void Awake()
    {
        ShareInstance = this;

        // Hiding the object right after registering stops Update, and with it touch handling,
        // until OpenLevelInfoMgr activates it.
        CloseLevelInfoMgr();
    }

    /// <summary>
    /// Looks up DragWorldMapModel on the same GameObject on every access. When it is absent this is
    /// null, and OpenTargetLevel then does nothing.
    /// </summary>
    private DragWorldMapModel mDragWorldMap
    {
        get
        {
            return this.GetComponent<DragWorldMapModel>();
        }
    }

    public Transform GetFirstLevelTrans()
    {
        if (mLevelItemLst != null && mLevelItemLst.Count > 0)
        {
            return mLevelItemLst[0].transform;
        }
        return null;
    }

    /// <summary>
    /// Asks the player's level manager for the rotation angle of nLevelId and passes it to the drag
    /// component. It is skipped when there is no drag component or no player.
    /// </summary>
    public void OpenTargetLevel(int nLevelId)
    {
        if (mDragWorldMap != null)
        {
            PlayerStats myPs = GameProfile.SharedInstance.Player;
            if (myPs != null)
            {
                float fLevelAngle = myPs.mGameLeveMgr.GetLevelRotateAngle(nLevelId);
                this.mDragWorldMap.RotateWorlMap(fLevelAngle);
            }
        }
    }

    /// <summary>
    /// The index is the digit itself, 0 to 9, because initNumberMaterial adds the materials in
    /// digit order.
    /// </summary>
    public Material GetNumberMaterialByNumber(int nNumber)
    {
        return this.mCloneNumberMaterials[nNumber];
    }

    public void OpenLevelInfoMgr()
    {
        this.gameObject.SetActive(true);
        // Materials come first because initLevelItem's setup reads digit materials through
        // ShareInstance. Both init steps run only once, so a reopen only refreshes the state and
        // the rotation.
        initNumberMaterial();
        initLevelItem();
        UpdateLevelInfo();

        int nMaxLevelId = GameLevelMgr.SharedInstance.GetOpenMaxLevel();
        OpenTargetLevel(nMaxLevelId);


    }
    public void CloseLevelInfoMgr()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the position of the anchor that the matching item was parented to. It returns
    /// Vector3.zero when no item has that id, including before any items exist.
    /// </summary>
    public Vector3 GetObjPositonByLevel(int nLevelId)
    {
        if (mLevelItemLst != null)
        {
            foreach (var item in mLevelItemLst)
            {
                if (item.LevelId == nLevelId)
                {
                    return item.transform.parent.position;
                }
            }

        }
        return Vector3.zero;

    }
    void OnClickLevel(GameObject go)
    {
        LevelItem item = go.GetComponent<LevelItem>();
        // LevelToPlay is assigned before any check, so it changes even when the click is then
        // ignored.
        GameLevelMgr.SharedInstance.LevelToPlay = item.LevelId;
        LevelStats currentLevelStat = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(300001);
        // While level 300001's bIsFirstPass flag is true, a click on any other level returns here
        // and does nothing more.
        if (currentLevelStat.bIsFirstPass == true && item.LevelId != 300001)
        {
            return;
        }
        else if (GameLevelMgr.SharedInstance.IsLevelOpen(GameLevelMgr.SharedInstance.LevelToPlay) == true)
        {
            WorldMapUIMgr.Instance.OpenChooseLevelUI();
        }
        else
        {
            // Closed items that ShowStar marked as end tips also show a "not open yet" dialog;
            // every closed click logs an error.
            if(item.IsEndTipItem){
                CommonDialogMgr.Instance.OkUI("暂未开放，敬请期待",0);
            }
            Debug.LogError("Level Not Open !! LevelID == " + item.LevelId);
        }

    }

    /// <summary>
    /// Pairs config entries with items in dictionary enumeration order, so the nth entry drives the
    /// nth item whatever its level id. Entries beyond the item count are ignored.
    /// </summary>
    public void UpdateLevelInfo()
    {
        int nIndex = 0;
        foreach (KeyValuePair<int, FubenConfigData> item in LoadConfigMgr.Instance.mDicFbConfigData)
        {
            if (nIndex < mLevelItemLst.Count)
            {
                mLevelItemLst[nIndex].LevelId = item.Value.nLevelID;
                mLevelItemLst[nIndex].IsOpen = item.Value.bIsOpen;
                if (item.Value.bIsOpen)
                {
                    mLevelItemLst[nIndex].SetMeshRenderMaterial(this.ButtonNormalMtl);
                    int nStar = 0;
                    PlayerStats myPS = GameProfile.SharedInstance.Player;
                    if (myPS != null)
                    {
                        nStar = myPS.mGameLeveMgr.GetLevelStar(item.Value.nLevelID);
                    }
                    mLevelItemLst[nIndex].SetStars(nStar);
                }
                else
                {
                    mLevelItemLst[nIndex].SetStars(0);
                    mLevelItemLst[nIndex].SetMeshRenderMaterial(this.ButtonGrayMtl);
                }

                if (nIndex >= 1)
                {
                    // Lights the effect on the item just before the first closed one. With open,
                    // open, closed, only the second item ends up lit, since processing index 1
                    // turns item 0's effect off.
                    if (mLevelItemLst[nIndex - 1].IsOpen == true && mLevelItemLst[nIndex].IsOpen == false)
                    {
                        //开启特效
                        mLevelItemLst[nIndex - 1].LevelOpenEffect.SetActive(true);
                    }
                    else
                    {
                        mLevelItemLst[nIndex - 1].LevelOpenEffect.SetActive(false);
                    }

                    // The last item has no successor to compare with, so its effect follows its
                    // own first-pass flag instead, and only while it is open.
                    if (nIndex == mLevelItemLst.Count - 1)
                    {
                        LevelStats levelStat = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(item.Value.nLevelID);
                        bool bShow = levelStat == null ? false : levelStat.bIsFirstPass;
                        mLevelItemLst[nIndex].LevelOpenEffect.SetActive(bShow && mLevelItemLst[nIndex].IsOpen);
                    }
                }


                nIndex++;
            }
        }
        //数据更新（引导返回地图后，不开放区域的星星状态更新）
        for (int i = nIndex; i < mLevelItemLst.Count; i++)
        {
            // Handles items that got no config entry, whose IsOpen stays false. An item whose
            // predecessor is open and not flagged first-pass shows grey stars on the normal button
            // and becomes an end tip. The others hide their stars, take the grey button and lose
            // the end-tip mark.
            if (mLevelItemLst[i - 1].IsOpen == true)
            {
                LevelStats levelStat = GameProfile.SharedInstance.Player.mLevelDataMgr.GetLevelStatsByLevelId(mLevelItemLst[i - 1].LevelId);
                if (levelStat != null && levelStat.bIsFirstPass == false)
                {
                    mLevelItemLst[i ].ShowStar(true, true,ButtonNormalMtl);
                    continue;
                }
               
            }
            mLevelItemLst[i].ShowStar(false, true,ButtonGrayMtl);
        }

        
    }
    void initLevelItem()
    {
        // Items are created once; later opens reuse them.
        if (mLevelItemLst.Count > 0)
        {
            return;
        }
        int nLength = LevelItemPositions.Length;
        for (int i = 0; i < nLength; i++)
        {
            GameObject itemObj = GameObject.Instantiate(mLevelItemSource) as GameObject;
            LevelItem item = itemObj.GetComponent<LevelItem>();
            if (itemObj != null)
            {
                if (i < LevelItemPositions.Length)
                {
                    // i + 1 is the displayed number, so the fifth anchor shows 5. LevelId is set
                    // later by UpdateLevelInfo.
                    item.SetupLevelItem(LevelItemPositions[i], i + 1);
                    mLevelItemLst.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Clones the number material ten times, each with its own _MainTex offset into a digit atlas
    /// laid out in steps of 0.2 across and -0.33 down.
    /// </summary>
    void initNumberMaterial()
    {

        if (mCloneNumberMaterials.Count > 0)
        {
            return;
        }

        int nRow = 0;
        int nColum = 0;
        for (int i = 0; i <= 9; i++)
        {
            if (i == 0)
            {
                // Zero has its own fixed cell at (0.2, -0.66).
                mTexOffset.x = UNIT_OFFSET_X;
                mTexOffset.y = -0.66f;
            }
            else
            {
                // Digits 1 to 9 run four to a row. For 5, nRow is 0 and nColum is 1, giving offset
                // (0, -0.33); for 4, nRow is 3 and nColum is 0, giving (0.6, 0).
                nRow = i % 4 == 0 ? 3 : (i % 4 - 1);
                nColum = i % 4 == 0 ? (i / 4 - 1) : (i / 4);
                mTexOffset.x = nRow * UNIT_OFFSET_X;
                mTexOffset.y = nColum * UNIT_OFFSET_Y;
            }
            // Each digit needs its own material instance because the offsets differ.
            Material mat = Instantiate(NumberMaterial) as Material;
            mat.SetTextureOffset("_MainTex", mTexOffset);
            mCloneNumberMaterials.Add(mat);
        }



    }

    void HandleInput()
    {
        // Only a single finger is handled; multi-touch is ignored.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended &&
                WorldMapUIMgr.Instance.mChooseLevelUI.gameObject.activeSelf == false
                && WorldMapUIMgr.Instance.mFuncOpenPopUI.gameObject.activeSelf == false &&
                CommonDialogMgr.Instance.okUI.gameObject.activeSelf == false
                && PELRIMEXCullPanelMgr.Instance.mPELRIMEXCullPanelUI.gameObject.activeSelf == false)
            {
                Touch touch = Input.GetTouch(0);
                Ray ray = WorldMapCamera.ScreenPointToRay(touch.position);
                RaycastHit hitinfo;
                if (Physics.Raycast(ray, out hitinfo))
                {
                    // Also requires the level-win UI to be hidden, in addition to the earlier
                    // panel checks.
                    if (hitinfo.collider.gameObject.CompareTag("LevelTag") &&
                        WorldMapUIMgr.Instance.mChooseLevelUI.gameObject.activeSelf == false &&
                        LevelResultUIMgr.Instance.mLevelWinUI.gameObject.activeSelf == false&&
                        WorldMapUIMgr.Instance.mFuncOpenPopUI.gameObject.activeSelf == false)
                    {
                        OnClickLevel(hitinfo.collider.gameObject);
                    }
                }
            }

        }

    }
    void Update()
    {
        HandleInput();
    }
}
