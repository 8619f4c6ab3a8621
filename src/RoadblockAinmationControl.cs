/*
 * Moves a roadblock along its track's generated path once the player comes near, and drives its
 * Animation component from a state enum, pausing it with the game. Update wakes it within 50
 * units. InitData locates the TrackPiece and path index, and CalculateMove then feeds one path
 * segment at a time, chaining into neighbouring pieces. Each state's clip is taken from
 * mAnimationClips by the state's integer value and registered under "animation" plus the state
 * name. OnDisable rewinds everything to the Awake position so a reused object starts over.
 */
using UnityEngine;
using System.Collections.Generic;

// 动画控制
[RequireComponent(typeof(Animation))]
public class RoadblockAinmationControl : MonoBehaviour {
	
	/// <summary>
	/// Indexed by the integer value of eRoadblockAinmationState, so entries must follow the enum
	/// order.
	/// </summary>
	public List<AnimationClip> mAnimationClips=null;
	public Animation mAnimation=null;
	public eRoadblockAinmationState CurrentRoadblockState = eRoadblockAinmationState.eRoadblockAinmationState_Nor;
	
	public eMoveForPlayer mMoveForPlayer = eMoveForPlayer.eMoveForPlayer_Nor;
	public TrackPiece mOnTrackPiece=null;
	private float mMinDistance = 50;
	private Vector3 mNextPos = Vector3.zero;
	private float mMoveDestDistance,mMoveDistance;
	private Vector3 mMoveDir=Vector3.zero;
	private float mRoadblockSpeed=10;
	private int mTrackPieceIndex=0;
	
	private bool mIsInitData = false;

	private Vector3 mSrcPos = Vector3.zero;

	// 是否停止动画
	bool mIsStopAnimation = false;

	void Awake()
	{
		// Saved so that ResetAnimationData can put the roadblock back at its starting local
		// position.
		mSrcPos = transform.localPosition;
	}

	void Update()
	{
		if (GameController.SharedInstance.IsPaused == true) {
			SetAnimation (true);
			return;
		}

		if (GamePlayer.SharedInstance.IsDead == true) {
			// A roadblock in the collision state keeps animating after the player dies.
			if(CurrentRoadblockState != eRoadblockAinmationState.eRoadblockAinmationState_Collision)
				SetAnimation(true);
			return;
		}

		SetAnimation (false);

		if(CurrentRoadblockState == eRoadblockAinmationState.eRoadblockAinmationState_Nor)
		{
			// Once InitData succeeds, mIsInitData blocks further lookups until ResetAnimationData
			// clears it.
			if (mIsInitData == false && Vector3.Distance (transform.position, GamePlayer.SharedInstance.transform.position) <= mMinDistance)
			{
				mIsInitData = InitData();
				if(mIsInitData == true)
				{
					CalculateMove ();
					SetRoadblockState(eRoadblockAinmationState.eRoadblockAinmationState_Distance);
				}
			}
		}
		else if(CurrentRoadblockState == eRoadblockAinmationState.eRoadblockAinmationState_Distance)
		{
			Vector3 tempDir = mMoveDir * mRoadblockSpeed * Time.deltaTime;
			transform.position += tempDir;
			
			mMoveDistance += tempDir.magnitude;
			// Each segment is walked until the travelled length reaches the segment length, then
			// the next segment is set up and mMoveDistance restarts from zero.
			if(mMoveDistance >= mMoveDestDistance)
			{
				CalculateMove ();
			}
		}
	}

	/// <summary>
	/// Walks up the parent chain from trans and returns the first TrackPiece found, or null after
	/// passing the root.
	/// </summary>
	private TrackPiece FindParantTrackPiece(Transform trans)
	{
		if(trans != null)
		{
			TrackPiece temp=trans.GetComponent<TrackPiece>();
			if(temp != null)
			{
				return temp;
			}
			else
			{
				trans = trans.parent;
				return FindParantTrackPiece(trans);
			}
		}
		return null;
	}

	private bool InitData()
	{
		if (mOnTrackPiece == null) {
			mOnTrackPiece = FindParantTrackPiece (transform);
			
			if (mOnTrackPiece == null) {
				Debug.LogError ("mOnTrackPiece is erro name = " + gameObject.name);
				return false;
			}
		}

		if (mOnTrackPiece.GeneratedPath == null)
		{
			return false;
		}
		
		if (mOnTrackPiece != null)
		{
			GameModeSubwayRoad gameMode=TrackPiece.GetChangeTrackState(transform,mOnTrackPiece);
			int nextIndex = TrackPiece.FindTransIndexByPos (transform.position, mOnTrackPiece, gameMode);
			// A negative index from the lookup is clamped to the piece's first path point.
			mTrackPieceIndex = Mathf.Max(0, nextIndex);
			return true;
		}
		return false;
	}

	public void CalculateMove()
	{
		if (mOnTrackPiece == null) {
			return;
		}

		mMoveDistance = 0;
		if (mMoveForPlayer == eMoveForPlayer.eMoveForPlayer_Nor)
		{
			mMoveDir = Vector3.zero;
			return;
		}
		else if(mMoveForPlayer == eMoveForPlayer.eMoveForPlayer_Same)
		{
			// Past the last point, movement continues on the next piece from its first point. With
			// 5 points and index 3, the segment from 3 to 4 is taken and the index becomes 4; the
			// next call then switches pieces.
			if(mTrackPieceIndex + 1 >= mOnTrackPiece.GeneratedPath.Count)
			{
				mOnTrackPiece = mOnTrackPiece.NextTrackPiece;
				mTrackPieceIndex = 0;
			}
			
			if(mOnTrackPiece == null || mOnTrackPiece.GeneratedPath == null || mOnTrackPiece.GeneratedPath.Count<2)
			{
				mMoveDir = Vector3.zero;
				return;
			}

			// The step is normalized for direction, and its length is kept as the distance to
			// travel before the next call.
			mNextPos = mOnTrackPiece.GeneratedPath [mTrackPieceIndex + 1] - mOnTrackPiece.GeneratedPath [mTrackPieceIndex];
			mMoveDir = mNextPos.normalized;

			mMoveDestDistance = mNextPos.magnitude;
			mTrackPieceIndex++;
		}
		else if(mMoveForPlayer == eMoveForPlayer.eMoveForPlayer_Reverse)
		{
			if(mTrackPieceIndex - 1 < 0)
			{
				mOnTrackPiece = mOnTrackPiece.PreviousTrackPiece;
				// Reversing into the previous piece starts from its last point and steps back
				// toward index 0.
				mTrackPieceIndex = (mOnTrackPiece != null && mOnTrackPiece.GeneratedPath != null) ? mOnTrackPiece.GeneratedPath.Count-1 : 0;
			}
			
			// Without a piece or at least two points there is no segment, so the roadblock stands
			// still.
			if(mOnTrackPiece == null || mOnTrackPiece.GeneratedPath == null || mOnTrackPiece.GeneratedPath.Count<2)
			{
				mMoveDir = Vector3.zero;
				return;
			}

			mNextPos = mOnTrackPiece.GeneratedPath [mTrackPieceIndex - 1] - mOnTrackPiece.GeneratedPath [mTrackPieceIndex];
			mMoveDir = mNextPos.normalized;
			
			mMoveDestDistance = mNextPos.magnitude;
			mTrackPieceIndex--;
		}
	}

	public void ResetRotation()
	{
		transform.localRotation = Quaternion.identity;
	}

	public void  SetRoadblockState(eRoadblockAinmationState state)
	{
		if (CurrentRoadblockState == state) {
			return;
		}

		// A state with no clip at its index leaves CurrentRoadblockState unchanged. The clip is
		// added to the Animation only the first time its name is requested.
		if (mAnimationClips != null && mAnimationClips [(int)state] != null)
		{
			string str = "animation" + state.ToString();
			AnimationState temp = mAnimation [str];
			if (temp == null) {
				mAnimation.AddClip (mAnimationClips [(int)state], str);
			}
			mAnimation.Play (str);
			CurrentRoadblockState = state;
		}
	}

	// 动画暂停／开始
	public void SetAnimation(bool isStop) {
		if (mIsStopAnimation == isStop)
			return;

		// In the Nor state the flag is left as is, so the same call repeats every frame.
		if (CurrentRoadblockState != eRoadblockAinmationState.eRoadblockAinmationState_Nor)
		{
			mIsStopAnimation = isStop;
			string str = "animation" + CurrentRoadblockState.ToString();
			AnimationState temp = mAnimation [str];
			if (temp != null) {
				// Speed 0 freezes the clip at its current time; 1 resumes it.
				temp.speed = mIsStopAnimation? 0:1;
			}
		}
	}

	// 重置动画数据
	public void ResetAnimationData()
	{
		AnimationClip clip = mAnimation.GetClip ("newClip");
		if(CurrentRoadblockState != eRoadblockAinmationState.eRoadblockAinmationState_Nor)
		{
			string str="animation"+CurrentRoadblockState.ToString();
			// Playing, rewinding to 0, sampling and stopping poses the object at the first frame
			// of the current clip before its state is cleared.
			mAnimation.Play (str);
			mAnimation[str].time=0;
			mAnimation.Sample ();
			mAnimation.Stop ();
		}
		CurrentRoadblockState = eRoadblockAinmationState.eRoadblockAinmationState_Nor;

		mIsInitData = false;
		mMoveDistance = 0;
		mOnTrackPiece = null;
		transform.localPosition = mSrcPos;
		foreach (AnimationState state in mAnimation)
		{
			state.speed=1;
		}
		mIsStopAnimation = false;
	}

	void OnEnable()
	{
		if(GameController.SharedInstance == null)
			return;

		// Restarts the current state's clip when the object is enabled again and nothing is
		// running.
		if (!mAnimation.isPlaying && CurrentRoadblockState != eRoadblockAinmationState.eRoadblockAinmationState_Nor)
		{
			string str="animation"+CurrentRoadblockState.ToString();
			AnimationState temp=mAnimation[str];
			if(temp == null)
			{
				mAnimation.AddClip(mAnimationClips[(int)CurrentRoadblockState],str);
			}
			
			mAnimation.Play(str);
		}
	}

	void OnDisable()
	{
		
		if(GameController.SharedInstance == null)
			return;

		if (PreLoadController.Instance != null) {
			// The reset sets the state to Nor first, so the switch to Site is not skipped by
			// SetRoadblockState's equality check.
			ResetAnimationData();
			SetRoadblockState(eRoadblockAinmationState.eRoadblockAinmationState_Site);
		}

	}
}
