/*
 * Shows a directional swipe prompt and judges the player's drag against it. An Open method sets
 * the direction, the timeout and the result delegate. Press and drag events on the collider record
 * the touch origin and test each drag against the 45-degree sector of the current direction. A
 * match of at least 50 screen pixels either draws another random direction, while nRandomTimes is
 * above zero, or ends through SuccessQTE with true. Update closes the prompt and reports false
 * once mKeepTime reaches mFadeOutTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FingerTipUI : MonoBehaviour
{
    //手势的根部节点
    public Transform mFingerRoot;
    //触队用的碰撞器
    public GameObject mTriggerFingerCollider;
    
    //渐变消失以及保留时间
    private float mFadeOutTime;
    private float mKeepTime;

    //渐变消失代理
    public delegate void FadeOutEndDelegate(bool isAllow);
    /// <summary>
    /// Receives true after a completed gesture sequence and false on timeout. When it is null,
    /// nothing is notified.
    /// </summary>
    private FadeOutEndDelegate mFadeOutEndDelegate;

    //随机的次数
    private int nRandomTimes;

    //正在前进的鸟，会有两只鸟交替
    public Transform mForwardTrans;
    //正在前进的鸟的最后一个位置
    public Transform mForwardEndTrans;
    //前进动画源点
    public Vector3          mForwardSrcLocalPos = Vector3.zero;
    //前进动画终点屏幕坐标
    private Vector3 mForwardEndScreenPos        = Vector3.zero;
    //前进动画源点屏幕坐标
    private Vector3 mForwardScreenPos           = Vector3.zero;
    //前进的总距离
    private Vector3 mForwardDistance;
    //前进鸟的跟节点
    public Transform mForwardRoot;

    //成功时动画播放的鸟
    public GameObject mSuccessFingerOBJ;
    public Transform mSuccessRsprite;
    private float     mSuccessQTETweenTime = 0.2f;

    //当前的手势提示状态
    private eFingerTipState mCurrentFingerTipState = eFingerTipState.eFingerTipState_Bottom;

    //当前确定的触发点到屏幕坐标系下的坐标;
    private Vector3         mPressPostion    = Vector2.zero;

    //顺滑，大概是100像素后开始判定滑动
    private bool            mIsDragAllowTrigger = true;

    //手势是否已经完成
    public GameObject mFingerMoveTip;
    private bool mIsPress;
    private bool  mIsDragSuccess  = false;

    //超时处理以及动画处理
    private float mExtraTipTime = 7f;
    void Start()
    {
        UIEventListener.Get(mTriggerFingerCollider).onPress += OnPressFingerCollider;
        UIEventListener.Get(mTriggerFingerCollider).onDrag += OnDragFingerCollider;
    }

    private void ResetSuccessObj()
    {
        mSuccessFingerOBJ.SetActive(false);
        mSuccessFingerOBJ.transform.localPosition = new Vector3(240, 0, 0);
        mSuccessFingerOBJ.transform.localRotation  = Quaternion.identity;
        mSuccessFingerOBJ.transform.localScale     = Vector3.one;
    }

    /// <summary>
    /// Tweens the success object over mSuccessQTETweenTime. It starts from the pose ResetSuccessObj
    /// sets (x 240, no rotation, unit scale) and ends at its parent's origin, turned 30 degrees
    /// about z and at four times the scale.
    /// </summary>
    private void PlayerSuccessObj()
    {
        mSuccessFingerOBJ.SetActive(true);
        TweenRotation.Begin(mSuccessFingerOBJ, mSuccessQTETweenTime, Quaternion.Euler(new Vector3(0, 0, 30)));
        TweenPosition.Begin(mSuccessFingerOBJ, mSuccessQTETweenTime, Vector3.zero);
        TweenScale.Begin(mSuccessFingerOBJ, mSuccessQTETweenTime, Vector3.one*4);
    }

    /// <summary>
    /// Mirrors the finger root's z angle onto the success sprite and both forward markers. For
    /// example, a z angle of 45 becomes 315.
    /// </summary>
    private void CorrectForwardRotation()
    {
        Vector3 fingerRE = mFingerRoot.localRotation.eulerAngles;
        if (fingerRE.z < 0)
        {
            fingerRE.z += 360;
        }
        fingerRE.z = 360 - fingerRE.z;
        Quaternion localRE = Quaternion.Euler(fingerRE);

        mSuccessRsprite.localRotation = localRE;
        mForwardTrans.localRotation = localRE;
        mForwardEndTrans.localRotation = localRE;
    }

    public void CloseFingerTipUI()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts a prompt with a single direction. The timeout is multiplied by Time.timeScale because
    /// Update adds scaled deltaTime. For example, a fadeOutTime of 2 at timeScale 0.5 gives
    /// mFadeOutTime 1, which is reached after 2 real seconds. nRandomTimes is left as it was.
    /// </summary>
    public void OpenFingerTip(eFingerTipState fingerState,Vector3 rootPosVec, float fadeOutTime,FadeOutEndDelegate delegateFunction = null)
    {
        gameObject.SetActive(true);

        bool isExtra = false;
        mKeepTime = 0;
        fadeOutTime *= Time.timeScale;
        mFadeOutTime = isExtra ? fadeOutTime + mExtraTipTime * Time.timeScale : fadeOutTime;
        mFadeOutEndDelegate = delegateFunction;

        mFingerRoot.localPosition = rootPosVec;

        // Stops any iTween on this object and restores unit scale, so scaling from an earlier
        // prompt does not carry over.
        iTween.Stop(gameObject);
        gameObject.transform.localScale = Vector3.one;

        UpdataFingerTip(fingerState);

        mIsDragSuccess = false;
    }

    public void RandomTimeOpenFingerTip(int randomTime,Vector3 rootPosVec, float fadeOutTime , FadeOutEndDelegate delegateFunction = null)
    {
        gameObject.SetActive(true);

        bool isExtra = false;
        mKeepTime = 0;
        fadeOutTime *= Time.timeScale;
        mFadeOutTime = isExtra ? fadeOutTime + mExtraTipTime * Time.timeScale : fadeOutTime;
        mFadeOutEndDelegate = delegateFunction;

        mFingerRoot.localPosition = rootPosVec;

        iTween.Stop(gameObject);
        gameObject.transform.localScale = Vector3.one;

        // randomTime counts every direction including the one shown now, so 3 stores 2. The first
        // two successes each draw a new direction, and the third ends through SuccessQTE.
        nRandomTimes = randomTime;
        nRandomTimes -- ;
        RandomFingerTipState();

        mIsDragSuccess = false;
    }

    /// <summary>
    /// Picks uniformly from states 0 to 7 other than the current one, so the same direction never
    /// comes up twice in a row.
    /// </summary>
    private void RandomFingerTipState()
    {
        List<eFingerTipState> statesList = new List<eFingerTipState>();
        for (int i = 0; i < 8; i++)
        {
            if (i == (int)mCurrentFingerTipState)
                continue;
            statesList.Add((eFingerTipState)i);
        }

        eFingerTipState fingerState = statesList[Random.Range(0, statesList.Count)];
        UpdataFingerTip(fingerState);
    }

    void UpdataFingerTip(eFingerTipState fingerState)
    {
        mCurrentFingerTipState = fingerState;

        UpdataRoatation();

        mForwardTrans.localPosition = mForwardSrcLocalPos;
    }

    /// <summary>
    /// Closes the prompt, reports true and plays the right sound. StartCoroutine runs this body at
    /// once up to the yield, so the object is disabled before Update can also report a timeout.
    /// </summary>
    IEnumerator SuccessQTE(float waitTime)
    {
        CloseFingerTipUI();
        if (mFadeOutEndDelegate != null)
        {
            mFadeOutEndDelegate(true);
        }

        AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.right, false, 1f, 1f, false);

        yield return 0;
    }

    /// <summary>
    /// Each enum step turns the root 45 degrees clockwise from 90. Value 0 gives 90, value 2 gives
    /// 0 and value 7 gives -225.
    /// </summary>
    void UpdataRoatation()
    {
        int type = (int)mCurrentFingerTipState;

        //z轴：90~-270
        mFingerRoot.localRotation = Quaternion.Euler(new Vector3(0, 0, 90 - type * 45));
    }

    /// <summary>
    /// On press, stores the first touch position as the origin for drag direction and distance.
    /// With no touches, the previous origin stays. On release, the forward marker goes back to its
    /// start.
    /// </summary>
    void OnPressFingerCollider(GameObject go, bool isPress)
    {
        //当按下的时候
        if (isPress)
        {
            if (!mIsPress)
            {
                //得到屏幕坐标
                if (Input.touchCount > 0)
                {
                    Touch tOuch = Input.GetTouch(0);
                    mPressPostion = tOuch.position;
                }

                mIsDragAllowTrigger = true;
                mIsDragSuccess = false;

            }
        }
        else
        {
            mIsPress = false;
            
            mForwardTrans.localPosition = mForwardSrcLocalPos;
        }
    }

    /// <summary>
    /// Stops iTween, resets the scale, then moves to the next random direction in the same way a
    /// matched drag does.
    /// </summary>
    void OnScaleFinish()
    {
        iTween.Stop(gameObject);
        gameObject.transform.localScale = Vector3.one;

        mKeepTime = 0;
        nRandomTimes -- ;
        RandomFingerTipState();

        mIsDragSuccess = false;
    }

    /// <summary>
    /// mIsDragAllowTrigger is passed by ref, so inside CalculateOnIsTrigger the names isTrigger and
    /// mIsDragAllowTrigger refer to the same field.
    /// </summary>
    void OnDragFingerCollider(GameObject go, Vector2 delta)
    {
        CalculateOnIsTrigger(ref mIsDragAllowTrigger);
    }

    void CalculateOnIsTrigger(ref bool isTrigger)
    {
        // After a success, later drag events are ignored until a new direction or a new press
        // clears the flag.
        if (mIsDragSuccess)
        {
            return;
        }

        //得到当前的屏幕坐标
        Vector3 mDragScreenPos = Vector3.zero;
        if (Input.touchCount > 0)
        {
            Touch tOuch = Input.GetTouch(0);
            mDragScreenPos = tOuch.position;
        }
        // Through the ref alias, this line also clears mIsDragAllowTrigger. The final check
        // therefore depends only on the sector match and the distance.
        isTrigger = false;
        //得到屏幕坐标
        Vector2 v = (Vector2)(mDragScreenPos - mPressPostion);
        // distance is in screen pixels from the press point. A zero vector stays zero after
        // Normalize and gives 90 degrees, but it fails the 50-pixel check.
        float distance = v.magnitude;
        v.Normalize();

        //如果单位向量的x是>0的，顺时针的，如果<0的呢，逆时针，向上是y方向了
        bool isLeft = (v.x < 0);
        // Gives a clockwise angle from straight up, in 0 to 360. For x >= 0 it is acos of the dot
        // product with up (0 to 180); for x < 0 it is the angle from straight down plus 180. For
        // normalized (1,1) the dot product is 0.707, giving 45, the RightUp sector. For (-1,0) the
        // dot product with down is 0, giving 90 + 180 = 270, Left.
        float multValue = isLeft ? -1 : 1;
        float angle = Vector2.Dot(Vector2.up * multValue, v);
        angle = Mathf.Acos(angle) * Mathf.Rad2Deg;

        angle = isLeft ? angle + 180 : angle;

        // Each state owns a 45-degree sector centred on its direction. Top wraps across 0 and
        // covers 337.5 through 22.5.
        if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_Top)
        {
            if ((angle >= 337.5f && angle < 360) || (angle >= 0 && angle <= 22.5f))
            {
                isTrigger = true;
            }
        }
        else if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_RightUp && angle > 22.5f && angle <= 67.5f)
        {
            isTrigger = true;
        }
        else if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_Right && angle > 67.5f && angle <= 112.5f)
        {
            isTrigger = true;
        }
        else if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_RightBottom && angle > 112.5f && angle <= 157.5f)
        {
            isTrigger = true;
        }
        else if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_Bottom && angle > 157.5f && angle <= 202.5f)
        {
            isTrigger = true;
        }
        else if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_LeftBottom && angle > 202.5f && angle <= 247.5)
        {
            isTrigger = true;
        }
        else if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_Left && angle > 247.5f && angle <= 292.5)
        {
            isTrigger = true;
        }
        else if (mCurrentFingerTipState == eFingerTipState.eFingerTipState_LeftUp && angle > 292.5 && angle <= 337.5f)
        {
            isTrigger = true;
        }

        // When directions remain, the count drops, a new direction is drawn, and the timer and
        // success flag reset. The next swipe is then measured from the same press point. Otherwise
        // the sequence ends.
        if (isTrigger && distance >= 50 && mIsDragAllowTrigger)
        {
            mIsDragSuccess = true;
            if (nRandomTimes <= 0)
            {
                StartCoroutine(SuccessQTE(mSuccessQTETweenTime*Time.timeScale));
            }
            else
            {
                mKeepTime = 0;
                nRandomTimes -- ;
                RandomFingerTipState();

                mIsDragSuccess = false;
            }
        }
    }

    /// <summary>
    /// Projects the drag onto mForwardDistance and caps it at that length. It then converts
    /// mForwardScreenPos plus that offset through the UI camera into mForwardRoot's local space, so
    /// the forward marker slides along the prompt direction.
    /// </summary>
    private void UpdateForwardPos(Vector3 dragPos)
    {
        //计算当前的屏幕前方朝向向量
        Vector3 forwardNor = mForwardDistance.normalized;

        //现在的屏幕坐标为：
        Vector3 nowScreenDir = dragPos - mPressPostion;

        float distance = mForwardDistance.magnitude;

        float legalDis = Vector3.Dot(forwardNor, nowScreenDir.normalized) * nowScreenDir.magnitude;
        if (legalDis > distance)
        {
            legalDis = distance;
        }

        Vector3 pos = UIDialogMgr.Instance.mUICamer.ScreenToWorldPoint(mForwardScreenPos + legalDis * forwardNor);

        mForwardTrans.localPosition = mForwardRoot.InverseTransformPoint(pos);
    }

    /// <summary>
    /// True when the forward marker is within 50 local units of mForwardEndTrans.
    /// </summary>
    private bool IsTriggerSuccess()
    {
        Vector3 dis = mForwardEndTrans.localPosition - mForwardTrans.localPosition;
        float distance = dis.magnitude;
        if (dis.magnitude < 50)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Every success resets mKeepTime, so the timeout applies to each direction separately. When it
    /// expires, closing the object stops further Update calls, and the delegate gets false.
    /// </summary>
    void Update()
    {
        //超时处理请发送“wrong”
        mKeepTime += Time.deltaTime;
        if (mKeepTime >= mFadeOutTime)
        {
            CloseFingerTipUI();
            if (mFadeOutEndDelegate != null)
            {
                mFadeOutEndDelegate(false);
            }

            AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.wrong, false, 1f, 1f, false);
        }
    }

    private bool IsTipFingerMove()
    {
        return false;
    }
}
