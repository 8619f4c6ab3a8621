/*
 * Runs an NPC that throws an object onto the track when the player comes near. Init creates the
 * throw object and the NPC, either by Resources instantiation or, when a PreLoadController exists,
 * from PreLoadTrackBuilder pools, and parents both at this object's origin. The throw object is
 * set to manual start, so only this script launches it. Once the player is within mDistance, the
 * throw animation plays. Its animation event, relayed by ObstacleFireAnimationEvent, places the
 * thrown object at mEndPosition and launches it from the NPC's hand. Reset returns pooled pieces
 * so a later Init can swap in new ones.
 */
using System;
using UnityEngine;

public class ObstacleFire : MonoBehaviour
{
    private const string g_LoadPath = "Prefabs/SpecialPrefab/";
    /// <summary>
    /// The hand transform the throw starts from; NewNpc finds it on the spawned NPC only when no
    /// value is set.
    /// </summary>
    public UnityEngine.Transform mStartPosition;
    /// <summary>
    /// Landing point, local to the nearest ancestor TrackPiece, or a world point when there is
    /// none.
    /// </summary>
    public Vector3 mEndPosition;
    public string mAniThrow;
    public string mAniIdle;
    public Animation mAnimation;
    private bool mIsStart;
    private ObstacleThrow mThrow;
    public float mDistance = 30f;
    public eThrowObj meThrowObj;
    public eNpcType meNpcType;
    private UnityEngine.Transform mThrowTrans;
    private PrefabPool mThrowObjPool;
    private PrefabPool mNpcPool;
    /// <summary>
    /// Indexed by casting meThrowObj, so that enum's values must lie in 0..3; mStringNpc is indexed
    /// by meNpcType in the same way, within 0..2.
    /// </summary>
    private string[] mStringThrowObj = new string[]
	{
		"ThrowBingxiang",
		"ThrowDianshiji",
		"ThrowXiangjiao",
		"ThrowXigua"
	};
    private string[] mStringNpc = new string[]
	{
		"NPC_01_prefab",
		"NPC_02_prefab",
		"NPC_03_prefab"
	};

    /// <summary>
    /// With a PreLoadController instance present, Start does nothing and spawning waits for a call
    /// to the public Init.
    /// </summary>
    private void Start()
    {
        if (PreLoadController.Instance == null)
        {
            this.Init();
        }
    }

    public void Init()
    {
        // The throw object is created first, so the NPC spawned next does not become the first
        // child to gain a shared parent.
        this.NewThrow();
        this.NewNpc();
        this.mIsStart = false;
        if (this.mAnimation != null)
        {
            this.mAnimation.Play(this.mAniIdle);
        }
    }

    /// <summary>
    /// Hands the NPC and the thrown object back to their pools so the next Init spawns fresh ones.
    /// Clearing mStartPosition with a pooled NPC lets the next NPC's hand bone be looked up again;
    /// an NPC that the prefab holds keeps its hand.
    /// </summary>
    public void Reset()
    {
        if (this.mStartPosition != null && this.mNpcPool != null)
        {
            this.mStartPosition = null;
        }
        if (this.mAnimation != null && this.mNpcPool != null)
        {
            PreLoadTrackBuilder.OnDespawnPrefab(eSaveRoadState.eSaveRoadState_SpecialPrefab, this.mNpcPool, this.mAnimation.transform);
            this.mAnimation = null;
            this.mNpcPool = null;
        }
        if (this.mThrowTrans != null && this.mThrowObjPool != null)
        {
            PreLoadTrackBuilder.OnDespawnPrefab(eSaveRoadState.eSaveRoadState_SpecialPrefab, this.mThrowObjPool, this.mThrowTrans);
            this.mThrowTrans = null;
            this.mThrowObjPool = null;
        }
    }

    /// <summary>
    /// Both the instantiate path and the pool path end with a transform parented to this object,
    /// with a zeroed local pose.
    /// </summary>
    private void NewThrow()
    {
        GameObject gameObject = null;
        if (PreLoadController.Instance == null)
        {
            gameObject = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SpecialPrefab/" + this.mStringThrowObj[(int)this.meThrowObj])) as GameObject);
        }
        else
        {
            string text = this.mStringThrowObj[(int)this.meThrowObj];
            int num2 = PreLoadTrackBuilder.GetPoolPrefabIndex(eSaveRoadState.eSaveRoadState_SpecialPrefab, text);
            // -1 means the pool has no entry for this prefab name yet; it is added first, then its
            // index is used to swap an instance in.
            if (num2 == -1)
            {
                num2 = PreLoadTrackBuilder.AddPrefabToPool(eSaveRoadState.eSaveRoadState_SpecialPrefab, text);
            }
            UnityEngine.Transform transform = PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_SpecialPrefab, num2, base.transform, ref this.mThrowObjPool);
            gameObject = transform.gameObject;
        }
        if (gameObject != null)
        {
            this.mThrowTrans = gameObject.transform;
            this.mThrowTrans.parent = base.transform;
            this.mThrowTrans.localPosition = Vector3.zero;
            this.mThrowTrans.localRotation = Quaternion.identity;
            this.mThrowTrans.localScale = Vector3.one;
            this.mThrow = this.mThrowTrans.GetComponent<ObstacleThrow>();
            // A manual ObstacleThrow returns early in its own Update, so it waits for
            // OpenStartByFire instead of starting by distance.
            this.mThrow.mIsManual = true;
        }
    }

    private void NewNpc()
    {
        // An Animation already set, in the inspector or by an earlier Init without Reset, keeps
        // its NPC and no new one is spawned.
        if (this.mAnimation == null)
        {
            GameObject gameObject = null;
            if (PreLoadController.Instance == null)
            {
                gameObject = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SpecialPrefab/" + this.mStringNpc[(int)this.meNpcType])) as GameObject);
            }
            else
            {
                string text = this.mStringNpc[(int)this.meNpcType];
                int num2 = PreLoadTrackBuilder.GetPoolPrefabIndex(eSaveRoadState.eSaveRoadState_SpecialPrefab, text);
                if (num2 == -1)
                {
                    num2 = PreLoadTrackBuilder.AddPrefabToPool(eSaveRoadState.eSaveRoadState_SpecialPrefab, text);
                }
                UnityEngine.Transform transform = PreLoadTrackBuilder.OnSwapPrefab(eSaveRoadState.eSaveRoadState_SpecialPrefab, num2, base.transform, ref this.mNpcPool);
                gameObject = transform.gameObject;
            }
            if (gameObject != null)
            {
                UnityEngine.Transform transform2 = gameObject.transform;
                transform2.parent = base.transform;
                transform2.localPosition = Vector3.zero;
                transform2.localRotation = Quaternion.identity;
                transform2.localScale = Vector3.one;
                this.mAnimation = transform2.GetComponent<Animation>();
                if (this.mStartPosition == null)
                {
                    this.mStartPosition = AssetMgr.Instance.GetTransObj("Bip01 L Hand", transform2);
                }
                ObstacleFireAnimationEvent component = transform2.GetComponent<ObstacleFireAnimationEvent>();
                if (component != null)
                {
                    // Points the NPC's animation relay at this object, so the throw clip's event
                    // reaches OnAnimationEvent_Throw here.
                    component.mNotifyEvent = base.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Resets the trigger and returns to the idle clip whenever the object is enabled, so the throw
    /// can fire again.
    /// </summary>
    private void OnEnable()
    {
        this.mIsStart = false;
        if (this.mAnimation != null)
        {
            this.mAnimation.Play(this.mAniIdle);
        }
    }

    /// <summary>
    /// Places the thrown object at the landing point, then stores the hand-to-landing vector in the
    /// object's local axes as its mOffset. ObstacleThrow starts the flight that far out and lifted
    /// by its y, and then moves it back to the landing point.
    /// </summary>
    private void OnAnimationEvent_Throw()
    {
        Vector3 endWorldPosition = this.GetEndWorldPosition(this.mEndPosition);
        this.mThrow.transform.position = endWorldPosition;
        Vector3 rhs = this.mStartPosition.position - endWorldPosition;
        Vector3 vector = this.mThrow.transform.InverseTransformDirection(rhs);
        this.mThrow.mOffset = vector;
        this.mThrow.OpenStartByFire(endWorldPosition);
    }

    /// <summary>
    /// Measured from the thrown object, which sits at this object's origin after Init; mThrow must
    /// exist before Update runs.
    /// </summary>
    private float GetPlayerDistance()
    {
        return this.mThrow.GetPlayerDistance();
    }

    private void Update()
    {
        if (!this.mIsStart)
        {
            // Fires once per start or enable: OpenStart sets mIsStart, so the check stops after
            // the first trigger.
            if (this.GetPlayerDistance() < this.mDistance)
            {
                this.OpenStart();
            }
        }
    }

    /// <summary>
    /// Blends into the throw clip over 0.2 s and queues idle to blend in after it ends.
    /// </summary>
    private void OpenStart()
    {
        this.mIsStart = true;
        this.mAnimation.CrossFade(this.mAniThrow, 0.2f);
        this.mAnimation.CrossFadeQueued(this.mAniIdle, 0.2f);
    }

    /// <summary>
    /// With no TrackPiece above this object, mEndPosition is returned unchanged and read as world
    /// space.
    /// </summary>
    private Vector3 GetEndWorldPosition(Vector3 pos)
    {
        TrackPiece trackPiece = FindParantTrackPiece(base.transform);
        if (trackPiece == null)
        {
            return pos;
        }
        return trackPiece.transform.TransformPoint(pos);
    }

    /// <summary>
    /// Checks the given transform itself first, then each parent in turn, and returns null past the
    /// root.
    /// </summary>
    private static TrackPiece FindParantTrackPiece(UnityEngine.Transform trans)
    {
        if (trans != null)
        {
            TrackPiece component = trans.GetComponent<TrackPiece>();
            if (component != null)
            {
                return component;
            }
            trans = trans.parent;
            return ObstacleFire.FindParantTrackPiece(trans);
        }
        return null;
    }
}
