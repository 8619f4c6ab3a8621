using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TearDownTester : MonoBehaviour
{
	// parents
	public GameObject characterRoot;
	public bool isGamePlayer = false;
	
	void Start ()
	{
		// The trigger starts disabled, so no meeting is detected until other code enables this
		// collider.
		GetComponent<BoxCollider>().enabled = false;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// We should check to see what hit us
		TearDownTester other_teardown = other.gameObject.GetComponent<TearDownTester>();
		if(other_teardown != null)
		{
			// we could be either the game player or and NPC.  The characters all are still on the same track either way
			// So the first thing we do is to determine who masks who
			// we have a different routine in either case
			if(isGamePlayer)
			{
				GamePlayer gp = GamePlayer.SharedInstance;
				NPCPlayer ne = other_teardown.characterRoot.GetComponentInChildren<NPCPlayer>();
				if(ne.enabled)
				{
					float how_masked = CompCharacterPosition(gp,ne);
					if(how_masked > 0.0f)
					{
					}
					else
					{
						// Negative means the rival is ahead. It tears down only when it leads by
						// more than 0.05, is in the Started state and is moving into the lane the
						// player aims for.
						if(how_masked < -0.05 && ne.CurrentState == NPCPlayerState.Started && (int)ne.ToPosState == (int)GameController.SharedInstance.CurrentPlayerAimLocation)
						{
							ne.CurrentState = NPCPlayerState.Tearing;
						}
					}
				}
			}
			else
			{
				GamePlayer gp = GamePlayer.SharedInstance;
				NPCPlayer ne = characterRoot.GetComponentInChildren<NPCPlayer>();
				if(gp != null && ne != null)
				{
					if(!ne.mIsHaveChange)
					{
						// The flag is set before the lane test, so each rival decides on a lane
						// change once, even when no move is made.
						ne.mIsHaveChange = true;
						if((int)GameController.SharedInstance.CurrentPlayerAimLocation == (int)ne.CurrentPosState &&
						   CompCharacterPosition(gp,ne) >= -0.05)
						{
							// The rival's new lane is always one the player is not aiming for.
							switch(GameController.SharedInstance.CurrentPlayerAimLocation)
							{
							case GameModeSubwayRoad.Middle:
								ne.ToPosState = NPCPlayerPosState.Left;
								break;
							case GameModeSubwayRoad.Left:
								ne.ToPosState = NPCPlayerPosState.Middle;
								break;
							case GameModeSubwayRoad.Right:
								ne.ToPosState = NPCPlayerPosState.Middle;
								break;
							default:
								ne.CurrentPosState = NPCPlayerPosState.Middle;	// Kind of an arbitrary choice...
								break;
							}
						}
					}
				}
			}
		}
	}
	// this function is used to compare two characters to see where each is on a track segment.
	// Game Player first if negative NPCPlayer masked by the game player.
	// if positive Game Player is masked by the NPC Player, If zero then they are overlapping
	public static float CompCharacterPosition(GamePlayer gp, NPCPlayer ne)
	{
		TrackPiece gp_track = gp.OnTrackPiece;
		TrackPiece ne_track = ne.OnTrackPiece;
		float dist_between = Vector3.Distance(gp.currentPosition,ne.CurrentPosition);
		if(gp.OnTrackPiece == ne.OnTrackPiece)
		{
			TrackPiece on_track = gp.OnTrackPiece;
			int track_num = gp.currentSegment;
			track_num = gp.OnTrackPiece.GeneratedPath.Count-1;
			// Both distances are taken to the last point of the piece's path, so a smaller
			// distance means further along. With gp_dist 5 and ne_dist 3 the rival leads and the
			// result is negative.
			float gp_dist = Vector3.Distance(gp.currentPosition,on_track.GeneratedPath[track_num]);
			float ne_dist = Vector3.Distance(ne.CurrentPosition,on_track.GeneratedPath[track_num]);
			// A gap within 0.1 counts as side by side.
			if(Mathf.Abs(gp_dist - ne_dist) <= 0.1f)
			{
				return 0.0f;
			}
			else if((gp_dist - ne_dist) < -0.1f)
			{
				return dist_between;
			}
			else if((gp_dist - ne_dist) > 0.1f)
			{
				return -dist_between;
			}
		}
		else if(gp.OnTrackPiece == ne.OnTrackPiece.PreviousTrackPiece)
		{
			return -dist_between;
		}
		else
		{
			// A positive dot product puts the rival in front along the player's heading, which
			// gives a negative result.
			Vector3 forward_vector = gp.currentDirection;
			Vector3 difference_vector = ne.CurrentPosition - gp.currentPosition;
			float v = Vector3.Dot(forward_vector,difference_vector);
			if(v < 0.0f)
			{
				return dist_between;
			}
			else
			{
				return -dist_between;
			}
		}
		return 0.0f;
	}
}
