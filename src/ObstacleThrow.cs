/*
 * Lobs this object in an arc onto its landing spot and then shakes it. Init nests the original
 * children under two new holders, root, then MyChild (height), then RotChild (spin), and hides
 * them; a child named WarnEffectMgr stays outside. OpenStart records the current position as the
 * target, pushes the root out sideways by mOffset and raises MyChild, then runs iTween moves and
 * spins for the flight and the shake. It is triggered by player distance in Update, or by
 * OpenStartByFire when mIsManual is set. Each enable stops the tweens, hides the object and shows
 * the warning again.
 */
using System;
using UnityEngine;

public class ObstacleThrow : MonoBehaviour
{
    public enum SHAKE_STYLE
    {
        SHAKE_PUNCH,
        SHAKE_BOUNCE
    }

    public float mRoation;
    public float mLobHeight = 4f;
    public float mLobTime = 1f;
    public float mMinDistance = 30f;
    public float mShakeTime = 2f;
    public float mShakePosition = 20f;
    /// <summary>
    /// x and z set where the flight starts, sideways from the landing point; y is the starting
    /// height of MyChild.
    /// </summary>
    public Vector3 mOffset = new Vector3(10f, 2f, 10f);
    public bool mIsManual;
    public ObstacleThrow.SHAKE_STYLE mStyle;
    private bool mIsStart;
    /// <summary>
    /// Local position that InitTransform restores before a flight when no PreLoadController exists;
    /// OpenStartByFire replaces it.
    /// </summary>
    private Vector3 mPosOrigion = Vector3.zero;
    private Vector3 mPosTarget = Vector3.zero;
    private GameObject mChildParent;
    private GameObject mChildRoation;
    private GameObject warnEffect;

    public ObstacleThrow.SHAKE_STYLE StyleS
    {
        get
        {
            return this.mStyle;
        }
        set
        {
            this.mStyle = value;
        }
    }

    private void Awake()
    {
    }

    private void Start()
    {
        this.Init();
    }

    public Vector3 GetOrigionWorldPosition()
    {
        if (base.transform.parent != null)
        {
            return base.transform.parent.TransformPoint(this.mPosOrigion);
        }
        return this.mPosOrigion;
    }

    private void Init()
    {
        if (this.mChildParent == null)
        {
            // Order matters: RotChild first takes the original direct children, then MyChild takes
            // RotChild, giving the nesting root, MyChild, RotChild, models.
            this.mChildRoation = this.GroupChilds(base.gameObject, "RotChild");
            this.mChildParent = this.GroupChilds(base.gameObject, "MyChild");
            // Guarded by the mChildParent null check, so the regrouping and the origin capture
            // happen only once per object.
            this.mPosOrigion = base.transform.localPosition;
            this.mChildParent.SetActive(false);
        }
    }

    private void InitTransform()
    {
        // Only the horizontal part of mOffset moves the root; the vertical part goes to MyChild.
        Vector3 offset = this.mOffset;
        offset.y = 0f;
        if (PreLoadController.Instance == null)
        {
            // With a PreLoadController present, the current position, set by a spawner or by
            // OpenStartByFire's caller, is used as is.
            base.transform.localPosition = this.mPosOrigion;
        }
        // The landing point is taken before the offset move, so the flight returns the root to
        // where it stood.
        this.mPosTarget = base.transform.position;
        base.transform.Translate(offset, Space.World);
        this.mChildParent.transform.localPosition = new Vector3(0f, this.mOffset.y, 0f);
        this.mChildRoation.transform.localRotation = Quaternion.identity;
    }

    private GameObject GroupChilds(GameObject root, string name = "Childs")
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.parent = base.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = Vector3.one;
        gameObject.name = name;
        UnityEngine.Transform[] componentsInChildren = root.GetComponentsInChildren<UnityEngine.Transform>();
        UnityEngine.Transform[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            UnityEngine.Transform transform = array[i];
            // Besides the root and the new holder, children named with WarnEffectMgr are left on
            // the root, so hiding the holders keeps the warning visible.
            if (transform.parent == root.transform && transform.gameObject != gameObject && !transform.name.Contains("WarnEffectMgr"))
            {
                transform.parent = gameObject.transform;
            }
        }
        return gameObject;
    }

    /// <summary>
    /// mChildParent is null on the first enable, which comes before Start, so tweens are stopped
    /// only on later enables.
    /// </summary>
    private void ReInit()
    {
        this.mIsStart = false;
        if (this.mChildParent != null)
        {
            iTween.Stop(base.gameObject);
            iTween.Stop(this.mChildParent);
            iTween.Stop(this.mChildRoation);
            this.mChildParent.SetActive(false);
        }
        this.SetWarnEffectShow(true);

    }

    private void OnEnable()
    {
        this.ReInit();
    }

    /// <summary>
    /// Straight-line world distance to the player; GamePlayer.SharedInstance must exist.
    /// </summary>
    public float GetPlayerDistance()
    {
        return Vector3.Distance(base.transform.position, GamePlayer.SharedInstance.transform.position);
    }

    private void Update()
    {
        // Manual throws wait for OpenStartByFire, which ObstacleFire calls.
        if (this.mIsManual)
        {
            return;
        }
        if (!this.mIsStart)
        {
            if (this.GetPlayerDistance() <= this.mMinDistance)
            {
                this.OpenStart();
            }
        }
    }

    public void OpenStartByFire(Vector3 newPositoin)
    {
        // Turns a world landing point into the parent's local space; the object must have a
        // parent.
        this.mPosOrigion = base.transform.parent.InverseTransformPoint(newPositoin);
        this.OpenStart();
    }

    public void OpenStart()
    {
        this.mIsStart = true;
        base.gameObject.SetActive(true);
        this.mChildParent.SetActive(true);
        this.InitTransform();
        // MyChild starts at mOffset.y, so it rises to mLobHeight over the first half and then
        // drops by mLobHeight to 0; with defaults it goes 2, 4, 0.
        float num = this.mLobHeight - this.mOffset.y;
        iTween.MoveBy(this.mChildParent, iTween.Hash(new object[]
		{
			"y",
			num,
			"time",
			this.mLobTime / 2f,
			"easeType",
			iTween.EaseType.easeOutQuad
		}));
        // Bounce style makes the fall last half the lob plus mShakeTime with a bouncing ease;
        // punch style falls in half the lob and shakes by punch rotation instead.
        if (this.mStyle == ObstacleThrow.SHAKE_STYLE.SHAKE_BOUNCE)
        {
            iTween.MoveBy(this.mChildParent, iTween.Hash(new object[]
			{
				"y",
				-this.mLobHeight,
				"time",
				this.mLobTime / 2f + this.mShakeTime,
				"delay",
				this.mLobTime / 2f,
				"easeType",
				iTween.EaseType.easeOutBounce
			}));
        }
        else
        {
            iTween.MoveBy(this.mChildParent, iTween.Hash(new object[]
			{
				"y",
				-this.mLobHeight,
				"time",
				this.mLobTime / 2f,
				"delay",
				this.mLobTime / 2f,
				"easeType",
				iTween.EaseType.easeInCubic
			}));
        }
        // RotChild spins mRoation degrees about local x during the flight, then the RotateTo below
        // brings x back to 0 over mShakeTime once the flight ends.
        iTween.RotateBy(this.mChildRoation, iTween.Hash(new object[]
		{
			"x",
			this.mRoation,
			"time",
			this.mLobTime,
			"easeType",
			iTween.EaseType.linear,
			"islocal",
			true
		}));
        // The root travels in a straight line back to the landing point over the full lob time,
        // while MyChild's tweens supply the arc.
        iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			this.mPosTarget,
			"time",
			this.mLobTime,
			"easeType",
			iTween.EaseType.linear
		}));
        iTween.RotateTo(this.mChildRoation, iTween.Hash(new object[]
		{
			"x",
			0,
			"delay",
			this.mLobTime,
			"time",
			this.mShakeTime,
			"easeType",
			iTween.EaseType.linear,
			"islocal",
			true
		}));
        // The punch starts after the flight, so the shake begins on landing.
        if (this.mStyle == ObstacleThrow.SHAKE_STYLE.SHAKE_PUNCH)
        {
            iTween.PunchRotation(base.gameObject, iTween.Hash(new object[]
			{
				"z",
				this.mShakePosition,
				"delay",
				this.mLobTime,
				"time",
				this.mShakeTime
			}));
        }

        this.SetWarnEffectShow(false);
    }

    /// <summary>
    /// The warning object is searched for again on each call, so a warning object added after spawn
    /// is still found.
    /// </summary>
    private void SetWarnEffectShow(bool isShow = true)
    {
        warnEffect = GetChildByName("WarnEffectMgr", base.gameObject);
        if (warnEffect != null)
        {
            warnEffect.SetActive(isShow);
        }
    }

    /// <summary>
    /// Checks the direct children first, then recurses depth-first through each child, and returns
    /// the first match or null.
    /// </summary>
    public GameObject GetChildByName(string name, GameObject go)
    {
        GameObject m_go = null;

        UnityEngine.Transform trans = go.transform.FindChild(name);

        if (trans != null)
        {
            return trans.gameObject;
        }

        for (int i = 0; i < go.transform.childCount; i++)
        {
            trans = go.transform.GetChild(i);
            m_go = GetChildByName(name, trans.gameObject);

            if (m_go != null)
            {
                return m_go;
            }
        }
        return null;
    }
}
