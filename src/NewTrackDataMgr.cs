/*
 * Chooses the sequence of track piece types for a run, through a singleton created on first
 * access. ChooseNextTrackPiece walks mTrackTypes, and when it runs out in Endless or Boss it calls
 * FillNextTrackData. That calls InitData, which picks a random path of the current track type,
 * avoiding an immediate repeat where possible, and moves one difficulty step up; the list is then
 * built from that step's config row. Fuben uses the level's fixed piece list and then yields plain
 * pieces. The class also keeps flags for special segment content and a pending track tip, and
 * ResetTrackPieceData returns all of this to its start values.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewTrackDataMgr
{
    private static NewTrackDataMgr instance;

    public static NewTrackDataMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NewTrackDataMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// For Endless and Boss, loads the path config, picks a random path of mEnlessTrackType,
    /// advances mEnlessDiff and sets mTotleIndex from that difficulty row. For Fuben, the path ID
    /// is the level to play.
    /// </summary>
    public void InitData()
    {
        if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless
            || GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
        {
            if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless)
            {
                LoadConfigMgr.Instance.LoadTrackPathConfigData();
            }
            else
            {
                LoadConfigMgr.Instance.LoadBossTrackPathConfigData();
            }
            // Candidates are rebuilt on every call from paths of the current track type, leaving
            // out the current path unless the dictionary has a single entry.
            mEnlessPathPelrimex.Clear();
            //开始随机轨道ID
            Dictionary<int, TrackPathConfigData> mDictionary = GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless
                ? LoadConfigMgr.Instance.mDicTrackPathConfigData : LoadConfigMgr.Instance.mDicBossTrackPathConfigData;
            if (mEnlessPathPelrimex.Count <= 0)
            {
                foreach (int key in mDictionary.Keys)
                {
                    if (mDictionary[key].nTrackType == (int)mEnlessTrackType)
                    {
                        if (mDictionary.Count <= 1 || mCurrentPathID != mDictionary[key].nTrackId)
                        {
                            mEnlessPathPelrimex.Add(mDictionary[key].nTrackId);
                        }
                    }
                }
                // When the current path is the only one of this type, it may come again.
                if (mEnlessPathPelrimex.Count <= 0 && mDictionary.ContainsKey(mCurrentPathID)
                    && mDictionary[mCurrentPathID].nTrackType == (int)mEnlessTrackType)
                {
                    mEnlessPathPelrimex.Add(mCurrentPathID);
                }
            }
            // Random.Range with ints excludes the upper bound, so any candidate can be picked. At
            // least one path of the type must exist, or indexing the empty list throws.
            mCurrentPathID = mEnlessPathPelrimex[UnityEngine.Random.Range(0, mEnlessPathPelrimex.Count)];

            mCurrentTrackIndex = 0;
            // mEnlessDiff starts at -1, so the first pick uses step 0. Later picks clamp to the
            // last row: with nDiffTrackNum = 3 the steps run 0, 1, 2, 2, 2.
            mEnlessDiff++;
            TrackPathConfigData mConfigData = mDictionary[mCurrentPathID];
            if (mConfigData.nDiffTrackNum > mEnlessDiff)
            {
                mTotleIndex = mConfigData.mDifficultyPaths[mEnlessDiff].Length - 1;
            }
            else
            {
                int index = mConfigData.nDiffTrackNum - 1;
                mTotleIndex = mConfigData.mDifficultyPaths[index].Length - 1;
            }

            mCurrentSegmentType = TrackSegment.SegmentType.NONE;
        }
        else if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Fuben)
        {
            LoadConfigMgr.Instance.LoadFbConfigData();
            mCurrentPathID = GameLevelMgr.SharedInstance.LevelToPlay;
            mCurrentTrackIndex = 0;
            FubenConfigData tempData = null;
            if (LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(mCurrentPathID, out tempData))
            {
                // mTotleIndex is left unchanged when the level has no config entry.
                mTotleIndex = tempData.nFbPathNum - 1;
            }

            mCurrentSegmentType = TrackSegment.SegmentType.NONE;
        }
    }

    /// <summary>
    /// Builds the piece list for the current path at the current difficulty step, clamped as in
    /// InitData. At step 0 the path's first-track pieces are placed first, then the step's own
    /// pieces follow. Returns null for a missing path or once mCurrentTrackIndex passes
    /// mTotleIndex.
    /// </summary>
    private List<TrackPiece.PieceType> NewCreateTrackData(Dictionary<int, TrackPathConfigData> dictionary)
    {

        if (mCurrentTrackIndex > mTotleIndex)
        {
            return null;
        }
        TrackPathConfigData mConfigData = null;
        if (!dictionary.TryGetValue(mCurrentPathID, out mConfigData))
        {
            Debug.LogError("Not Find trackPathID = " + mCurrentPathID);
            return null;
        }

        List<TrackPiece.PieceType> mReturnPeiceTypeList = new List<TrackPiece.PieceType>();
        int nIndex = mConfigData.nDiffTrackNum > mEnlessDiff ? mEnlessDiff : mConfigData.nDiffTrackNum - 1;
        if (nIndex == 0)
        {
            int[] types = mConfigData.nFristTrackPiece;
            for (int i = 0; i < types.Length; i++)
            {
                mReturnPeiceTypeList.Add((TrackPiece.PieceType)types[i]);
            }
        }
        int[] currentTpyes = mConfigData.mDifficultyPaths[nIndex];

        for (int j = 0, max = currentTpyes.Length; j < max; j++)
        {
            mReturnPeiceTypeList.Add((TrackPiece.PieceType)currentTpyes[j]);
        }

        return mReturnPeiceTypeList;
    }

    /// <summary>
    /// Copies the first nFbPathNum piece types of the level and records the level type; the first
    /// piece becomes FuBenTrackRoot, which GetFuBenStartRunTrackPiece returns.
    /// </summary>
    private List<TrackPiece.PieceType> CreateFubenTrackData()
    {
        FubenConfigData mFubenConfigData = null;
        if (!LoadConfigMgr.Instance.mDicFbConfigData.TryGetValue(mCurrentPathID, out mFubenConfigData))
        {
            Debug.LogError("not find fubenID = " + mCurrentPathID);
            return null;
        }

        mFubenType = (eFubenType)mFubenConfigData.nFbType;
        List<TrackPiece.PieceType> mPiecesTypes = new List<TrackPiece.PieceType>();

        for (int j = 0; j < mFubenConfigData.nFbPathNum; j++)
        {
            mPiecesTypes.Add((TrackPiece.PieceType)mFubenConfigData.nFbPathTypes[j]);
            if (j == 0)
            {
                FuBenTrackRoot = (TrackPiece.PieceType)mFubenConfigData.nFbPathTypes[j];
            }
        }

        return mPiecesTypes;
    }

    /// <summary>
    /// List being walked; null until the first ChooseNextTrackPiece call and again after
    /// ResetTrackPieceData.
    /// </summary>
    public List<TrackPiece.PieceType> mTrackTypes;
    public int mCurrentPieceTypeIndex;
    public List<TrackPiece.PieceType> CreateTrackData()
    {

        return null;
    }

    /// <summary>
    /// With isStartIndex set, jumps to that index, or returns kTPNor when it is out of range,
    /// without refilling. Otherwise the first call fills the list and later calls advance. At the
    /// end, Endless and Boss refill with a new random path. Other modes return kTPNor, and the
    /// index stays past the end, so every later call does too.
    /// </summary>
    public TrackPiece.PieceType ChooseNextTrackPiece(int isStartIndex = -1)
    {
        if (isStartIndex != -1)
        {
            if (isStartIndex >= mTrackTypes.Count)
            {
                return TrackPiece.PieceType.kTPNor;
            }
            mCurrentPieceTypeIndex = isStartIndex;
            return mTrackTypes[isStartIndex];
        }

        if (mTrackTypes == null)
        {
            mTrackTypes = FillNextTrackData(true);
            mCurrentPieceTypeIndex = 0;
        }
        else
        {
            mCurrentPieceTypeIndex++;
            if (mCurrentPieceTypeIndex >= mTrackTypes.Count)
            {
                if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Endless
                    || GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
                {
                    mTrackTypes.Clear();
                    mTrackTypes = null;
                    mTrackTypes = FillNextTrackData();
                    mCurrentPieceTypeIndex = 0;

                }
                else
                {
                    //如果是努力模式或者副本关卡已经跑到最后一段轨道了，那么就返回一段普通的轨道
                    return TrackPiece.PieceType.kTPNor;
                }
            }
        }

        return mTrackTypes[mCurrentPieceTypeIndex];
    }
    public List<TrackPiece.PieceType> FillNextTrackData(bool isFristAdd = false)
    {
        // InitData runs first so the path and difficulty step are chosen before the list is built;
        // an unknown mode logs and returns null.
        InitData();
        switch (GameController.SharedInstance.mPlayGameMode)
        {
            case ePlayGameMode.ePlayGameMode_Endless:
                return NewCreateTrackData(LoadConfigMgr.Instance.mDicTrackPathConfigData);
            case ePlayGameMode.ePlayGameMode_Fuben:
                return CreateFubenTrackData();
            case ePlayGameMode.ePlayGameMode_Boss:
                return NewCreateTrackData(LoadConfigMgr.Instance.mDicBossTrackPathConfigData);

            default:
                Debug.LogError("Go Check GameController.mPlayGameMode..");
                break;
        }

        return null;
    }

    /// <summary>
    /// One flag per appear type; IsAppearEnable reads slot (int)type - 1, and slots 1 to 4 are set
    /// here for shoot, enemy, catch-enemy and tank content.
    /// </summary>
    private bool[] mIsAppearObject = new bool[6];
    /// <summary>
    /// Only slot 2 is counted: it goes up by one each time an enemy segment ends.
    /// </summary>
    private int[] mAppearObjectIndex = new int[6];
    public bool mIsCanAddTank { get; set; }
    /// <summary>
    /// Clears each active flag once the current segment type no longer matches it; ending an enemy
    /// segment also counts one completion.
    /// </summary>
    public void CheckAppearObjectOut()
    {
        if (mIsAppearObject[2])
        {
            if (mCurrentSegmentType != TrackSegment.SegmentType.NewEnemy
                && mCurrentSegmentType != TrackSegment.SegmentType.NewEnemyBoss)
            {
                ++mAppearObjectIndex[2];
                mIsAppearObject[2] = false;
            }
        }
        if (mIsAppearObject[3])
        {
            if (mCurrentSegmentType != TrackSegment.SegmentType.CatchEnemy)
            {
                mIsAppearObject[3] = false;
            }
        }
        if (mIsAppearObject[1])
        {
            if (mCurrentSegmentType != TrackSegment.SegmentType.ShootTarget)
            {
                mIsAppearObject[1] = false;
            }
        }
        if (mIsAppearObject[4])
        {
            if (mCurrentSegmentType != TrackSegment.SegmentType.Tank)
            {
                mIsAppearObject[4] = false;
            }
        }
    }

    /// <summary>
    /// Clears stale flags first, then sets the flag for the requested type when the segment type
    /// and position allow it. Shoot and catch-enemy also queue a UI tip when asked at the start of
    /// their segment (index 0 or below).
    /// </summary>
    public void CheckAppearObjectType(eAppearObject type)
    {
        CheckAppearObjectOut();
        if (type == eAppearObject.eAppearObject_Shoot)
        {
            if (mCurrentSegmentType == TrackSegment.SegmentType.ShootTarget && mCurrentPieceTypeIndex <= 0)
            {
                mAppearObject = eAppearObject.eAppearObject_Shoot;
            }
            if (!mIsAppearObject[1])
            {
                mIsAppearObject[1] = true;
            }
        }
        else if (type == eAppearObject.eAppearObject_EnemyorBoss)
        {
            if (mCurrentSegmentType == TrackSegment.SegmentType.NewEnemy || mCurrentSegmentType == TrackSegment.SegmentType.NewEnemyBoss)
            {
                // Enemies appear only from the third piece up to the second-to-last one, e.g.
                // indices 2 to 4 of 6 pieces; enemy data is reset once when the flag is first set.
                if (mCurrentPieceTypeIndex > 1 && mCurrentPieceTypeIndex < mTrackTypes.Count - 1)
                {
                    if (!mIsAppearObject[2])
                    {
                        mIsAppearObject[2] = true;
                        EnemyDataMgr.Instance.ResetAppearEnemyData();
                    }
                }
            }
        }
        else if (type == eAppearObject.eAppearObject_CatchEnemy)
        {
            // Index 2 or later sets the flag and index 0 or below queues the tip; index 1 does
            // neither.
            if (mCurrentSegmentType == TrackSegment.SegmentType.CatchEnemy && mCurrentPieceTypeIndex > 1)
            {
                if (!mIsAppearObject[3])
                {
                    mIsAppearObject[3] = true;
                }
            }
            else if (mCurrentSegmentType == TrackSegment.SegmentType.CatchEnemy && mCurrentPieceTypeIndex <= 0)
            {
                mAppearObject = eAppearObject.eAppearObject_CatchEnemy;
            }
        }
        else if (type == eAppearObject.eAppearObject_Tank)
        {
            if (mCurrentSegmentType == TrackSegment.SegmentType.Tank)
            {
                if (!mIsAppearObject[4])
                {
                    // A tank is allowed only on the third piece of a Tank segment, which also
                    // raises mIsCanAddTank.
                    if (mCurrentPieceTypeIndex == 2)
                    {
                        mIsAppearObject[4] = true;
                        if (!mIsCanAddTank)
                        {
                            mIsCanAddTank = true;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Boss, and any mode other than Endless or Fuben, reads from the boss path dictionary.
    /// </summary>
    public TrackPiece.PieceType GetStartTrackPiece()
    {
        switch (GameController.SharedInstance.mPlayGameMode)
        {
            case ePlayGameMode.ePlayGameMode_Endless:
                return GetEnlessStartTrackPiece(LoadConfigMgr.Instance.mDicTrackPathConfigData);
            case ePlayGameMode.ePlayGameMode_Fuben:
                return GetFuBenStartRunTrackPiece();
            default:
                return GetEnlessStartTrackPiece(LoadConfigMgr.Instance.mDicBossTrackPathConfigData);
        }
    }

    public TrackPiece.PieceType GetEnlessStartTrackPiece(Dictionary<int, TrackPathConfigData> dictionary)
    {
        TrackPathConfigData mConfigData = null;
        if (!dictionary.TryGetValue(mCurrentPathID, out mConfigData))
        {
            Debug.LogError("Not Find trackPathID = " + mCurrentPathID);
            return TrackPiece.PieceType.kTPNor;
        }
        // The start root comes from the current path's config; a missing path gives kTPNor.
        return (TrackPiece.PieceType)mConfigData.nTrackStartRoot;
    }

    public TrackPiece.PieceType GetFuBenStartRunTrackPiece()
    {
        // Valid only after CreateFubenTrackData has run for the current level.
        return FuBenTrackRoot;
    }

    public bool IsAppearEnable(eAppearObject type)
    {
        return mIsAppearObject[(int)type - 1];
    }

    private void CreateEnemy(TrackPiece newTrackPiece)
    {
    }

    /// <summary>
    /// Puts run state back to its start values; mEnlessDiff returns to -1 so the next InitData
    /// starts at step 0. mCurrentPathID is kept, so the next Endless pick still avoids repeating
    /// it.
    /// </summary>
    public void ResetTrackPieceData()
    {
        if (mTrackTypes != null)
        {
            mTrackTypes.Clear();
        }
        mTrackTypes = null;
        mCurrentPieceTypeIndex = 0;
        mCurrentTrackIndex = 0;
        mTotleIndex = 0;

        for (int i = 0; i < mIsAppearObject.Length; i++)
        {
            mIsAppearObject[i] = false;
            mAppearObjectIndex[i] = 0;
        }
        mIsCanAddTank = false;
        mFubenType = eFubenType.eFubenType_Nor;

        mEnlessDiff = -1;
        mEnlessPathPelrimex.Clear();
    }

    /// <summary>
    /// Shows a queued track tip once, then clears it so it is not shown again.
    /// </summary>
    public void TipTrackPiece()
    {
        if (mAppearObject != eAppearObject.eAppearObject_Nor)
        {
            IngameUIMgr.Instance.SetTipTrack(mAppearObject);
            mAppearObject = eAppearObject.eAppearObject_Nor;
        }
    }

    public void FadeOutTrackPiece()
    {
        IngameUIMgr.Instance.FadeOutTipTrack();
    }

    private int mCurrentTrackIndex = 0;
    /// <summary>
    /// Key into the path dictionaries in Endless and Boss; the level number in Fuben.
    /// </summary>
    private int mCurrentPathID = 0;
    /// <summary>
    /// Last valid index of the current difficulty row, or the Fuben piece count minus one.
    /// </summary>
    private int mTotleIndex = 0;

    private TrackSegment.SegmentType mCurrentSegmentType = TrackSegment.SegmentType.NONE;

    /// <summary>
    /// Only paths whose nTrackType matches this value are candidates for the random pick.
    /// </summary>
    private eEnlessTrackType mEnlessTrackType = eEnlessTrackType.eEnlessTrackType_Hangzhou;
    private List<int> mEnlessPathPelrimex = new List<int>();
    /// <summary>
    /// -1 means no path has been picked yet in this run.
    /// </summary>
    private int mEnlessDiff = -1;

    private eFubenType mFubenType;
    public TrackPiece.PieceType FuBenTrackRoot;

    /// <summary>
    /// Tip waiting for TipTrackPiece; eAppearObject_Nor means none is pending.
    /// </summary>
    private eAppearObject mAppearObject;
}
