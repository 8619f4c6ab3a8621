/*
 * Presents a reward model that flies in and then spins while bobbing. startToShowPrizeItem
 * destroys any previous model and starts a coroutine that loads the model from Resources, parents
 * it under this object on the same layer, and moves it from start_pos to end_pos over 0.6 seconds.
 * For reward item types other than 5, it also schedules StartRotating for the same moment.
 * SpeedUpMovingGameObject restarts the unfinished flight from the current position with 0.2
 * seconds left, and Update spins and bobs the model once StartRotating has set its flags.
 */
using UnityEngine;
using System.Collections;

public class MysteryBoxAnchorHandle : MonoBehaviour {
	private UnityEngine.GameObject mPrizeItem;

    private Vector3 start_pos = new Vector3(0f,-230f,8000f);
    private Vector3 end_pos = new Vector3(0f,160f,1300f);
    /// <summary>
    /// Once the model has arrived, its y value is kept within about 15 units of end_pos.y, moving
    /// at 30 units per second.
    /// </summary>
    private float dFlowYValue = 15f;      //浮动值
    private float dFlowSpeed = 30.0f;      //水平方向上下浮动速度
    private bool bStartRotateItem = false;
    private bool bAdd = false;
    private bool bHasReachEnd = false;

    private CelebrationReward currentReward;

	public void startToShowPrizeItem(CelebrationReward reward) {
        ClearMysteryPrizeItem();
        // Flags are cleared so a new model neither spins nor counts as arrived before its own
        // flight ends.
        bStartRotateItem = false;
        bHasReachEnd = false;
		StartCoroutine (initPrizeItem (reward));
	}

	public void ClearMysteryPrizeItem () {
		if(mPrizeItem!=null){
			Destroy(mPrizeItem);
			mPrizeItem = null;
		}
	}

	IEnumerator initPrizeItem(CelebrationReward reward){
		// The model is created only at the end of the current frame.
		yield return new WaitForEndOfFrame();
        currentReward = reward;

        mPrizeItem = NGUITools.AddChild(gameObject, Resources.Load(reward.model, typeof(GameObject)) as GameObject);
        NGUITools.SetLayer(mPrizeItem.gameObject, this.gameObject.layer);

		mPrizeItem.transform.localPosition = start_pos;

        StartCoroutine(MoveGameObject(mPrizeItem.transform, 0.6f, end_pos));	
        // Type 5 rewards never start rotating, so bHasReachEnd stays false and a speed-up call can
        // restart their move at any time.
        if(reward.itemtype != 5){
            Invoke("StartRotating", 0.6f);
        }
	}

    public void SpeedUpMovingGameObject() {
        //当前的奖品还没有到达屏幕的情况下(没有执行完动画)
        if (mPrizeItem != null && !bHasReachEnd) {
            // Stops the running move before a new one starts, and cancels the pending
            // StartRotating so it is rescheduled at the shorter delay.
            StopAllCoroutines();
            CancelInvoke();
            // The new move starts from the model's present position, so the remaining distance is
            // covered in 0.2 seconds.
            StartCoroutine(MoveGameObject(mPrizeItem.transform, 0.2f, end_pos));
            if (currentReward.itemtype != 5)
            {
                Invoke("StartRotating", 0.2f);
            }
        }

    }

	//匀减速运动
	public IEnumerator MoveGameObject(Transform trans, float duration, Vector3 toPos){
		// Y follows a linear deceleration: the start speed is 2·dy/T and it drops by that amount
		// over T, reaching zero at the end. Z moves at a constant dy/T-style rate of dz/T. From
		// start_pos to end_pos in 0.6 seconds, dy is 390, so y starts at 1300 per second; z moves
		// at about -11167 per second. Motion is integrated per frame and the final position is not
		// snapped to toPos.
		Vector3 fromPos = trans.transform.localPosition;
		float originsSpeedY = 2* (toPos.y - fromPos.y) / duration;
        float ductionSpeedY = originsSpeedY / duration;
		float speedZ = (toPos.z - fromPos.z)/ duration;
		float startTime = Time.time;
		if(trans!=null){
			while(Time.time - startTime < duration){
                trans.localPosition += new Vector3(0f, originsSpeedY * Time.deltaTime, speedZ * Time.deltaTime);
                originsSpeedY -= Time.deltaTime * ductionSpeedY;
				yield return null;
			}
		}
	}

    private void StartRotating() {
        bStartRotateItem = true;
        bHasReachEnd = true;
    }

	/// <summary>
	/// While active, the model turns 1 degree per frame about its local up axis. Above the band it
	/// moves down, below it moves up, and inside it keeps the last direction. This makes it swing
	/// between roughly end_pos.y - 15 and end_pos.y + 15.
	/// </summary>
	void Update () {
        if (bStartRotateItem && mPrizeItem != null)
        {
            mPrizeItem.transform.Rotate(Vector3.up * 1.0f);
            if (mPrizeItem.transform.localPosition.y > end_pos.y + dFlowYValue)
            {
                bAdd = false;
                mPrizeItem.transform.localPosition -= new Vector3(0,dFlowSpeed * Time.deltaTime,0);
            }
            else if (mPrizeItem.transform.localPosition.y < end_pos.y - dFlowYValue)
            {
                bAdd = true;
                mPrizeItem.transform.localPosition += new Vector3(0,dFlowSpeed * Time.deltaTime,0);
            }
            else {
                mPrizeItem.transform.localPosition += new Vector3(0, (bAdd ? dFlowSpeed : -dFlowSpeed) * Time.deltaTime, 0);
            }            
            
        }
	}
}
