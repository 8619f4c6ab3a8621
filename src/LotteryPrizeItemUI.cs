/*
 * Prize entry that shows its config's name and can fly along curves. startFlying records the start
 * position and the offset to the end. Each Update then samples _flyPathCurve and _scaleCurve at
 * elapsed time over duration and rotates by a share of dAllRotation. When the duration is reached,
 * it stops, resets the rotation and calls FlyCallBack.
 */
using UnityEngine;

public class LotteryPrizeItemUI : MonoBehaviour
{
    #region public classes
    public delegate void OnFlyEnd(LotteryPrizeItemUI kItem);
    #endregion

    private LotteryConfigData mData;
    public LotteryConfigData data
    {
        get { return mData; }
    }

    [SerializeField]
    UILabel mPrizeName;

    public void init(LotteryConfigData data)
    {
        mData = data;
        mPrizeName.text = data.lottery_name;
    }

    #region mono methods
    [SerializeField]
    int dAllRotation;
    [SerializeField]
    AnimationCurve _scaleCurve;
    [SerializeField]
    AnimationCurve _flyPathCurve;
    //初始坐标
    Vector3 _startPos;
    //路径变化
    Vector3 _pathVector;

    public OnFlyEnd FlyCallBack;
    bool flying;
    public void startFlying(Vector3 posStart, Vector3 posEnd, float duration)
    {
        flying = true;
        this._startPos = posStart;
        this._pathVector = posEnd - posStart;
        this.dAddUpTime = 0f;
        this.dFlyDuration = duration;
    }
    private float dAddUpTime;
    private float dFlyDuration;
    void Update()
    {
        if (flying) //正在飞行?
        {
            //计算出当前坐标
            Vector3 currPos = _startPos + _flyPathCurve.Evaluate(dAddUpTime / dFlyDuration) * _pathVector;
            float deltaTime = Time.deltaTime;
            //位移
            transform.localPosition = currPos;
            transform.localScale = _scaleCurve.Evaluate(dAddUpTime / dFlyDuration) * Vector3.one;
            //累加时间
            dAddUpTime += deltaTime;
            // Each frame adds deltaTime / duration of dAllRotation, so the flight turns by about
            // dAllRotation degrees in total.
            transform.Rotate(0, 0, deltaTime / dFlyDuration * dAllRotation);
            //累加时间是否已经超出目标时间.
            if (dAddUpTime >= dFlyDuration)
            {
                //飞行结束...
                flying = false;
                // The rotation is reset only when the flight ends.
                transform.localRotation = Quaternion.identity;
                //是否有回调，有则处理
                if (FlyCallBack != null)
                {
                    FlyCallBack(this);//回调
                }
            }
        }
    }
    #endregion
}
