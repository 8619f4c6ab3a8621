/*
 * Reuses the box's track following for a charging obstacle that runs along one lane and knocks
 * aside anything it touches except the player. SpwawnBull places it with a lane offset and starts
 * its animation. Update then only advances and moves it, with no states, jumps or catching, and
 * returns it to BullPool once it runs off the track.
 */
using UnityEngine;

//生成长牛障碍物
public class MovingObstacle : MovingBox {
	
	private const float g_animSpeedFactor = 0.8f;

	private Animation anim;
	private AnimationState animState;

	protected override void Update()
	{
		if (bSpwaned && GameController.SharedInstance.IsPaused == false)
		{
			CalcPointAlongTrackPiece(CurentOnPiece, currentPosition.y, out currentPosition, out currentDirection );
			doMove();
			if (CurentOnPiece == null)
			{
				Despwawn();
			}
		}
	}
	
	/// <summary>
	/// Places and faces its own transform directly; BoxRotation and the jump height are not used.
	/// </summary>
	protected override void doMove()
	{
		mDir = transform.right;
		mDir = mDir.normalized;
		mTempVect = currentPosition + mDir * mHorizonOffset;
		transform.position = mTempVect;
		transform.forward = currentDirection;
	}

	public void SpwawnBull(TrackPiece curOnPiece, Vector3 position, float moveSpeed, GameModeSubwayRoad curOnSubway)
	{
		CurentOnPiece = curOnPiece;
		currentSegment = 0;
		transform.position = position;
		MoveSpeed = moveSpeed;
		switch(curOnSubway)
		{
		case GameModeSubwayRoad.Left:
			mHorizonOffset = -1.7f;
			break;
		case GameModeSubwayRoad.Right:
			mHorizonOffset = 1.7f;
			break;
		case GameModeSubwayRoad.Middle:
			mHorizonOffset = 0f;
			break;
		}
		
		if (anim == null)
		{
			anim = GetComponent<Animation>();
		}

		bSpwaned = true;
		doPlayAnim();
	}
	
	/// <summary>
	/// Takes the first AnimationState found and plays the default clip.
	/// </summary>
	private void doPlayAnim()
	{
		if (animState == null)
		{
			foreach (AnimationState tAnimState in anim)
			{   
				animState = tAnimState;
				break;
			}
		}

		if (animState != null)
		{
			float animSpeed = g_animSpeedFactor * MoveSpeed;
			animSpeed = Mathf.Clamp(animSpeed, 0.5f, 1.5f);
		}
		anim.Play();
	}


	/// <summary>
	/// Clears only bSpwaned, so base box fields such as BoxRotation and Exclamation_Mark are never
	/// touched.
	/// </summary>
	protected override void ResetData()
	{
		bSpwaned = false;
	}

	protected override void CatchFailed()
	{
	}
	
	public override void Despwawn()
	{
		this.gameObject.SetActive(false);
		SpawnPool  _poolItem=PoolManager.Pools["BullPool"];
		if(_poolItem!=null)
		{
	_poolItem.Despawn(this.transform,0f,_poolItem._perPrefabPoolOptions[0]);
		}
		ResetData();
	}


	/// <summary>
	/// Any collider whose name lacks "Player" is knocked away by a TargetFlyOut, added if missing,
	/// in the obstacle's direction at its speed; the collider gets a per-type pivot offset when it
	/// belongs to an Obstacle.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (!other.name.Contains("Player"))
		{
			HitObstacle(other);
		}
	}
	
	private void HitObstacle(Collider other)
	{
		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.Obstacle_Hit_Fly, false, 1f, 1f, false);
		TargetFlyOut flyOutClient = other.gameObject.GetComponent<TargetFlyOut> ();
		if (flyOutClient == null) {
			flyOutClient = other.gameObject.AddComponent<TargetFlyOut> ();
		}
		Obstacle obj = GamePlayer.SharedInstance.getObstacleInParent (other.transform);
		if (obj != null) {
			flyOutClient.StartFly (currentDirection, MoveSpeed, ObstaclePivotOffset.getObstacleDataByType (obj.obstacleTypeChoose));
		} else {
			flyOutClient.StartFly (currentDirection, MoveSpeed, Vector3.zero);
		}

	}

}
