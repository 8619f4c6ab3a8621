/*
 * Runs the opening cutscene at the start temple before a run. StartTemple and Init move the
 * player's character model under mStartingPlayerRoot, pose it at the first frame of the ready-run
 * clip, and record the local pose of its Bip01 bone. SetOpenGameTemple(true) starts the temple
 * clip, either directly or through BossManager as a callback in boss mode. Two animation events
 * are added to the clip: at its midpoint the camera starts looking at mLookAtPos, and at its end
 * EndOpenGameTemple runs. That method moves the game player to where the bone ended, gives the
 * model back to the player, starts running and unpauses the game. During the clip, Update shrinks
 * the model toward 0.6 scale after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewStartingTemple : MonoBehaviour {
    public Transform                    mStartingPlayerRoot;
    public Transform                    mLookAtPos;
    /// <summary>
    /// Bone pose captured by Init and written back at the end of the cutscene, once the parent
    /// transform takes over positioning.
    /// </summary>
    private Vector3                     mBip01SrcPos;
    private Quaternion                  mBip01SrcQuaternion;
    private Vector3                     mJueSeSrcPos;
    private Quaternion                  mJueSeSrcQuaternion;
    private Transform                   mPlayerTrans;
    private Animation                   mPlayerAnimation;
    public List<Transform>              mStartMovePosList;
    /// <summary>
    /// Last idle variant chosen, kept so RandAniamtion never picks the same one twice in a row.
    /// </summary>
    private eStartRunningManAnination   mCurrentRunningManAnimation = eStartRunningManAnination.eStartRunningManAnination_Nor;
    private Transform                   mTelescopeTrans;
    /// <summary>
    /// Growing interpolation factor for the shrink; its final value is handed to
    /// GamePlayer.changeScaleTime.
    /// </summary>
    private float                       mChangeScaleTime = 0f;
    private bool                        mIsChangeScale = false;
    /// <summary>
    /// Becomes true when EndOpenGameTemple runs and is cleared by Init.
    /// </summary>
    public bool                         mIsStartGame = false;
    public GameObject mCommonOpenPelrimex;
    public GameObject mBossOpenPelrimex;
    /// <summary>
    /// 播放动画的时候改变人物大小
    /// </summary>
    private void ChangeScale()
    {
        if (mPlayerTrans != null && mIsChangeScale)
        {
            // The factor grows by 0.01 per second and each frame interpolates from the current
            // scale, so the model closes a growing fraction of the remaining gap to 0.6. After one
            // second, each frame closes about 1% of the gap.
            mChangeScaleTime += Time.deltaTime * 0.01f;
            Vector3 _srcScale = mPlayerTrans.localScale;
            mPlayerTrans.localScale = Vector3.Lerp(_srcScale, Vector3.one * 0.6f, mChangeScaleTime);
        }
    }

    /// <summary>
    /// 播放动画的时候改变人物大小
    /// </summary>
    private IEnumerator StartChangeScale(float time)
    {
        // Shrinking only begins once this delay has passed.
        yield return new WaitForSeconds(time);
        mIsChangeScale = true;
    }

    public bool mIsStartPlayAnimaton = false;

    private void Update()
    {
        ChangeScale();
    }

    private void StartOpenGameTemple()
    {
        // Everything below depends on Init having found the player's model and animation.
        if (GamePlayer.SharedInstance != null && GamePlayer.SharedInstance.CachedTransform != null)
        {
            if (mPlayerTrans != null)
            {
                // Reactivates the model that the boss path hid before calling here.
                mPlayerTrans.gameObject.SetActive(true);
            }
            Reset();
            GameCamera.SharedInstance.mIsStartLook = true;
            string strAnimationName = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMyIKongShenDian];
            mPlayerAnimation.Play(strAnimationName);
            if (mTelescopeTrans != null)
            {
                mTelescopeTrans.gameObject.SetActive(false);
            }
            Vector3 _srcPos = mPlayerTrans.position;
            mPlayerTrans.position = _srcPos;
            
            // Unity sends animation events to scripts on the object holding the Animation
            // component, which is the model. The AnimationEventControl component added below on
            // the model exposes the delegates subscribed here.
            AnimationEvent _ev = new AnimationEvent();
            _ev.time = mPlayerAnimation[strAnimationName].length;
            _ev.functionName = "AnmationDelegate";
            mPlayerAnimation[strAnimationName].clip.AddEvent(_ev);

            AnimationEvent _ev1 = new AnimationEvent();
            // The halfway event switches the camera's look target to mLookAtPos.
            _ev1.time = mPlayerAnimation[strAnimationName].length * 0.5f;
            _ev1.functionName = "AnimationLookDelegte";
            mPlayerAnimation[strAnimationName].clip.AddEvent(_ev1);

            AnimationEventControl _anEvent = mPlayerTrans.GetComponent<AnimationEventControl>();
            if (_anEvent == null)
            {
                _anEvent = mPlayerTrans.gameObject.AddComponent<AnimationEventControl>();
            }
            _anEvent.mAnimLookEventDelegate += this.CanLookAtPlayer;
            _anEvent.mAnimEventDelegate += this.EndOpenGameTemple;

            // This simplifies to 1.5 divided by playback speed, converting 1.5 seconds of clip
            // time to real seconds; speed 2 gives 0.75.
            float _animTime = 1.5f /  mPlayerAnimation[strAnimationName].length * (mPlayerAnimation[strAnimationName].length / mPlayerAnimation[strAnimationName].speed);
            StartCoroutine(StartChangeScale(_animTime));
        }
    }

    /// <summary>
    /// 结束过场动画
    /// </summary>
    private void EndOpenGameTemple()
    {
        if (mPlayerTrans != null)
        {
            mIsStartGame = true;
            // Stopping the clip keeps the end event from firing again.
            mPlayerAnimation.Stop();
            AnimationEventControl _anEvent = mPlayerTrans.GetComponent<AnimationEventControl>();
            if (_anEvent != null)
            {
                _anEvent.mAnimEventDelegate -= this.EndOpenGameTemple;
                _anEvent.mAnimLookEventDelegate -= this.CanLookAtPlayer;
                // Unsubscribing and destroying the component means a later StartOpenGameTemple
                // adds a fresh one, so handlers do not pile up.
                Destroy(_anEvent);
            }
            // The bone's world position after the clip is where the character visibly ended. The
            // player object is moved there with y forced to -1.4, and its previous and current
            // positions are set to match.
            Transform _charTrans = AssetMgr.Instance.GetTransObj("Bip01", mPlayerTrans);
            if (_charTrans != null)
            {
                Vector3 _charPos = _charTrans.position;
                _charPos.y = -1.4f;
                GamePlayer.SharedInstance.transform.position = _charPos;
                GamePlayer.SharedInstance.PreviousLocation = _charPos;
                GamePlayer.SharedInstance.currentPosition = _charPos;
                // Once the model is reattached at zero offset under the player, the bone returns
                // to the pose recorded in Init.
                _charTrans.localPosition = mBip01SrcPos;
                _charTrans.localRotation = mBip01SrcQuaternion;
            }
            // Returns the model from the temple root to the player object with zero local offset
            // and rotation.
            mPlayerTrans.parent = GamePlayer.SharedInstance.gameObject.transform;
            mPlayerTrans.localPosition = Vector3.zero;
            mPlayerTrans.localRotation = Quaternion.identity;
            GameCamera.SharedInstance.NewCameraFlyOutEnd();
            //跳跃，左右移动，奔跑
            GamePlayer.SharedInstance.doPlayAnimation(GamePlayer.AnimType.kMyRun, false, false, 0.1f);
            GamePlayer.SharedInstance.StartMoveOneTrackPiece(mStartMovePosList);
            GamePlayer.SharedInstance.transform.position = GamePlayer.SharedInstance.currentPosition;
            // Gameplay resumes only here: unpaused, input reset, hold released.
            GameController.SharedInstance.IsPaused = false;
            GameController.SharedInstance.InputController.Reset();
            GamePlayer.SharedInstance.Hold = false;
            mIsChangeScale = false;
            // Stops the shrink and passes its accumulated factor to the player.
            GamePlayer.SharedInstance.changeScaleTime = mChangeScaleTime;
        }
    }

    public void CanLookAtPlayer()
    {
        GameCamera.SharedInstance.mStartLookTrans = mLookAtPos;
    }

    /// <summary>
    /// Play, set time, Sample, then Stop leaves the model frozen at that moment of the clip without
    /// it continuing to play.
    /// </summary>
    private void SetAnimationState(string strAnimationName, float time)
    {
        mPlayerAnimation.Play(strAnimationName);
        mPlayerAnimation[strAnimationName].time = time;
        mPlayerAnimation.Sample();
        mPlayerAnimation.Stop();
    }

    /// <summary>
    /// 设置起始神殿开始游戏进行动画
    /// </summary>
    /// <param name="isStart">Is start.</param>
    public void SetOpenGameTemple(bool isStart)
    {
        if (isStart)
        {
            // isIOS is true for every play mode except boss; it chooses which of the two opening
            // objects is active.
            bool isIOS = GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss ? false : true;

            mCommonOpenPelrimex.SetActive(isIOS);
            mBossOpenPelrimex.SetActive(!isIOS);
            if (GameController.SharedInstance.mPlayGameMode == ePlayGameMode.ePlayGameMode_Boss)
            {
                if (mPlayerTrans != null)
                {
                    mPlayerTrans.gameObject.SetActive(false);
                }
                GameCamera.SharedInstance.Reset();
                // In boss mode the camera is reset and the temple clip is left for BossManager to
                // start, passing StartOpenGameTemple as a callback.
                BossManager.Instance.StartGame(StartOpenGameTemple, GameCamera.SharedInstance.BossCameraMoveEnd, transform);
            }
            else
            {
                StartOpenGameTemple();
            }
        }
        else
        {
            // Passing false skips the clip and goes straight to the end-of-cutscene handover.
            EndOpenGameTemple();
        }
    }

    private IEnumerator ShowTelescopeTrans(float time)
    {
        yield return new WaitForSeconds(time);
        if (mTelescopeTrans != null)
        {
            mTelescopeTrans.gameObject.SetActive(true);
        }
    }

    private void Reset()
    {
        // StopCoroutine with a name only stops coroutines started by name, which matches how
        // RandAniamtion starts ShowTelescopeTrans.
        StopCoroutine("ShowTelescopeTrans");
        mCurrentRunningManAnimation = eStartRunningManAnination.eStartRunningManAnination_Nor;
        mIsStartPlayAnimaton = false;
    }

    private void RandAniamtion()
    {
        // Candidates are the enum values from Scrammble up to, but not including, End, minus the
        // current one. Random.Range with int bounds excludes the upper bound, so any candidate can
        // be drawn.
        List<int> _currentTemplist = new List<int>();
        for (int i = (int)eStartRunningManAnination.eStartRunningManAnination_Scrammble; i < (int)eStartRunningManAnination.eStartRunningManAnination_End; i++)
        {
            if ((int)mCurrentRunningManAnimation != i)
            {
                _currentTemplist.Add(i);
            }
        }
        int _nextAnimationType = _currentTemplist[Random.Range(0, _currentTemplist.Count)];
        mCurrentRunningManAnimation = (eStartRunningManAnination)_nextAnimationType;
        string _strAnimation = string.Empty;
        if (_nextAnimationType == (int)eStartRunningManAnination.eStartRunningManAnination_Scrammble)
        {
            _strAnimation = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMyGoLook];
            if (mPlayerAnimation[_strAnimation] != null)
            {
                mPlayerAnimation.Play(_strAnimation);
            }
            
            if (mTelescopeTrans != null)
            {
                mTelescopeTrans.gameObject.SetActive(false);
                AnimationState _state = mPlayerAnimation[_strAnimation];
                // Like the shrink delay, this simplifies to 2.3 divided by speed: the telescope
                // reappears 2.3 clip-seconds into the look animation.
                float _startCountTime = 2.3f / (_state.length) * (_state.length / _state.speed);
                StartCoroutine("ShowTelescopeTrans", _startCountTime);
            }
        }
        else if (_nextAnimationType == (int)eStartRunningManAnination.eStartRunningManAnination_Worry)
        {
            _strAnimation = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMyGoSpinRun];
            if (mPlayerAnimation[_strAnimation] != null)
            {
                mPlayerAnimation.Play(_strAnimation);
            }
            
            if (mTelescopeTrans != null)
            {
                mTelescopeTrans.gameObject.SetActive(false);
            }
        }
        else if (_nextAnimationType == (int)eStartRunningManAnination.eStartRunningManAnination_Fear)
        {
            _strAnimation = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMyGoRun];
            if (mPlayerAnimation[_strAnimation] != null)
            {
                mPlayerAnimation.Play(_strAnimation);
            }
            
            if (mTelescopeTrans != null)
            {
                mTelescopeTrans.gameObject.SetActive(false);
            }
        }
        else if (_nextAnimationType == (int)eStartRunningManAnination.eStartRunningManAnination_Disgust)
        {
            _strAnimation = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMyGoDoubleJump];
            if (mPlayerAnimation[_strAnimation] != null)
            {
                mPlayerAnimation.Play(_strAnimation);
            }
            
            if (mTelescopeTrans != null)
            {
                mTelescopeTrans.gameObject.SetActive(false);
            }
        }
    }

    private void Init()
    {
        if (GamePlayer.SharedInstance != null && GamePlayer.SharedInstance.CachedTransform != null)
        {
            // The cached character model is borrowed from the player and reparented under the
            // temple root for the cutscene.
            mPlayerTrans = GamePlayer.SharedInstance.CharacterModelCacheTransform;
            mPlayerTrans.parent = mStartingPlayerRoot;
            mPlayerAnimation = mPlayerTrans.GetComponent<Animation>();
            string strAnimationName = GamePlayer.SharedInstance.AnimTypeMap[(int)GamePlayer.AnimType.kMyReadyRun];
            // Poses the model at frame 0 of the ready-run clip before the cutscene starts.
            SetAnimationState(strAnimationName, 0f);
            Transform _charTrans = AssetMgr.Instance.GetTransObj("Bip01", mPlayerTrans);
            if (_charTrans != null)
            {
                mBip01SrcPos = _charTrans.localPosition;
                mBip01SrcQuaternion = _charTrans.localRotation;
            }
            else
            {
                Debug.LogError("not find bip01Trans");
            }
            mPlayerTrans.localPosition = Vector3.zero;
            mPlayerTrans.localRotation = Quaternion.identity;
            // The telescope object may be null. Every later use checks for that.
            Transform _goggleTrans = AssetMgr.Instance.GetTransObj("Telescope_prefab", mPlayerTrans);
            mTelescopeTrans = _goggleTrans;
        }
        // The shrink state and the start flag are cleared even when no player exists.
        mChangeScaleTime = 0f;
        mIsChangeScale = false;
        mIsStartGame = false;
    }

    /// <summary>
    /// 起始神殿动画
    /// </summary>
    public void StartTemple()
    {
        // The flag is set before Init, and Reset clears it again when the clip starts.
        mIsStartPlayAnimaton = true;
        Init();
    }
}
