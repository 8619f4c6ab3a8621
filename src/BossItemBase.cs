/*
 * Base behaviour for pooled boss items. It stores the value, id and owning factory set by SetData,
 * and removes itself once it passes the player by a set distance along z. ClearMySelf can play an
 * effect before handing the item back to its factory, and OnRecycle resets state when the factory
 * pools it. FlyToBoss arcs toward the boss's current position and then calls a callback. Fly and
 * RotateItem run side by side and call OnFlyFinish once both have ended.
 */
using UnityEngine;
using System.Collections;
using System;

public class BossItemBase : MonoBehaviour {
    protected int value; // function value
    public int id;      // index

    // 原工厂
    protected BossFactory mBossFactory;

    private Action OnFlyToBossFinish;

    // 不再使用时可复用的粒子特效
    [SerializeField]
    protected ParticleSystem mExposeEffect;

    [SerializeField]
    protected ParticleSystem mCollectEffect;

    [SerializeField]
    protected Transform mNeedToResetTransformItem;

    protected bool bStartMoving;
    private bool bRotateFinish;
    private bool bFlyFinish;

    /// <summary>
    /// The factory calls this on every spawn and reuse, and id is also the key under which the
    /// factory pools this item.
    /// </summary>
    public virtual void SetData(int val, BossFactory factory, int i)
    {
        value = val;
        mBossFactory = factory;
        id = i;
    }

    /// <summary>
    /// Leaves id untouched so the factory can still queue the item under it. Clearing mBossFactory
    /// makes later RealClearMySelf calls do nothing until SetData runs again.
    /// </summary>
    public virtual void OnRecycle()
    {
        OnFlyToBossFinish = null;
        value = 0;
        if (mExposeEffect != null)
        {
            mExposeEffect.Stop();
        }
        if (mCollectEffect != null)
        {
            mCollectEffect.Stop();
        }
        bStartMoving = false;
        mBossFactory = null;
        if (mNeedToResetTransformItem != null)
        {
            mNeedToResetTransformItem.localPosition = Vector3.zero;
            mNeedToResetTransformItem.localRotation = Quaternion.identity;
            mNeedToResetTransformItem.localScale = Vector3.one;
        }
    }

    // 判断是否自身消失（使用在没有与玩家碰撞的道具卫星等）
    protected virtual void Update()
    {
        // Example: with the player at z 100, an item at z 121 is returned to the factory, while
        // one at z 119 stays.
        if (transform.position.z > GamePlayer.SharedInstance.transform.position.z + 20.0f)
        {
            RealClearMySelf();
        }
    }

    // 带有粒子特效的处理
    public void ClearMySelf()
    {
        if (mExposeEffect != null && GamePlayer.SharedInstance.IsAllowSpawnPlayerParticleEffect)
        {
            mExposeEffect.Play();
            // Recycling is delayed by the effect's duration so the effect can play. The string
            // must match the method name for Invoke to find it.
            Invoke("RealClearMySelf", mExposeEffect.duration);
        }
        else
        {
            RealClearMySelf();
        }
    }

    private void RealClearMySelf()
    {
        if (mBossFactory != null)
        {
            mBossFactory.DeleteItem(this);
        }
    }

    public void FlyToBoss(Action act, float dFlyTime = 0.8f, float dStartYSpeed = 30f, float dReachTopTimeScale = 0.4375f)
    {
        OnFlyToBossFinish = act;
        StartCoroutine(FlyToBossCoroutine(dFlyTime, transform.position, dStartYSpeed, dReachTopTimeScale));
    }

    IEnumerator FlyToBossCoroutine(float dFlyTime, Vector3 startPos, float dStartYSpeed, float dReachTopTimeScale)
    {
        float startTime = Time.time;
        while (Time.time - startTime <= dFlyTime)
        {
            // The boss position is read every frame, so the arc follows a moving boss, while x and
            // z take a straight lerp toward it.
            Vector3 dBossPos = BossManager.Instance.GetBossPosition();
            float amount = Mathf.Clamp01((Time.time - startTime) / dFlyTime);
            Vector3 resultPos = Vector3.Lerp(startPos, dBossPos, amount);


            float currentAxis = (Time.time - startTime) / dFlyTime;
            //y方向移动的距离：y方向匀速运动部分，y方向距离
            float sFirstPhrase = dStartYSpeed / 2 * dFlyTime * dReachTopTimeScale;
            float sSecondPhrase = sFirstPhrase - dBossPos.y + startPos.y;
            if (currentAxis <= dReachTopTimeScale)
            {
                // Rising phase: vertical speed drops linearly from dStartYSpeed to 0. Height is
                // the average speed times the elapsed time, which equals sFirstPhrase at the top.
                float vCurrent = Mathf.Lerp(dStartYSpeed, 0.0f, currentAxis / dReachTopTimeScale);
                float dPassTime = Time.time - startTime;
                resultPos.y = startPos.y + (vCurrent + dStartYSpeed) / 2.0f * dPassTime;
            }
            else
            {
                // Falling phase: the drop grows with the square of the time since the top and
                // reaches sSecondPhrase at the end, so y lands on the boss height.
                float tCurrent = Time.time - startTime - dFlyTime * dReachTopTimeScale;
                float tTotal = dFlyTime - dFlyTime * dReachTopTimeScale;
                float sDropDistance = sSecondPhrase * tCurrent * tCurrent / tTotal / tTotal;
                resultPos.y = startPos.y + sFirstPhrase - sDropDistance;
            }

            transform.position = resultPos;
            yield return null;
        }
        // The loop ends on the first frame past dFlyTime without snapping to the boss, and then
        // the callback runs if it is still set.
        if (OnFlyToBossFinish != null)
        {
            OnFlyToBossFinish();
        }
        yield return null;
    }

    public void RotateItem(Quaternion startRotation, Quaternion endRotation, float dRotateTime = 1.0f, float delay = 0.0f)
    {
        // OnFlyFinish needs both bRotateFinish and bFlyFinish to be true, and whichever of the two
        // coroutines ends last calls it.
        bRotateFinish = false;
        StartCoroutine(RotateCoroutine(startRotation, endRotation, dRotateTime, delay));
    }

    public void Fly(Vector3 startPos, Vector3 endPos, float dFlyTime = 1.0f, float dReachTopTimeScale = 0.5f, float dStartYSpeed = 35.0f)
    {
        bFlyFinish = false;
        StartCoroutine(FlyCoroutine(startPos, endPos, dFlyTime, dReachTopTimeScale, dStartYSpeed));
    }

    protected virtual void OnFlyFinish()
    {

    }

    public IEnumerator RotateCoroutine(Quaternion startRotation, Quaternion endRotation, float dRotateTime, float delay)
    {
        yield return new WaitForSeconds(delay);
        float startTime = Time.time;
        float amount = 0.0f;
        while (Time.time - startTime <= dRotateTime)
        {
            amount = Mathf.Clamp01((Time.time - startTime) / dRotateTime);
            transform.rotation = Quaternion.Lerp(startRotation, endRotation, amount);
            yield return null;
        }
        bRotateFinish = true;
        if (bFlyFinish)
        {
            OnFlyFinish();
        }
    }

    public IEnumerator FlyCoroutine(Vector3 startPos, Vector3 endPos, float dFlyTime, float reachTopTimeScale, float dStartYSpeed)
    {
        float startTime = Time.time;
        Vector2 startXZ = new Vector2(startPos.x, startPos.z);
        Vector2 endXZ = new Vector2(endPos.x, endPos.z);
        transform.position = startPos;
        // Rising phase with constant deceleration dStartYSpeed / (reachTopTimeScale * dFlyTime).
        // With the defaults (1 s, 0.5, 35), it peaks 35 / 2 * 0.5 = 8.75 units above startPos
        // after 0.5 s.
        while (Time.time - startTime <= reachTopTimeScale * dFlyTime)
        {
            float dPassTime = Time.time - startTime;
            float dPassXZAmount = Mathf.Clamp01(dPassTime / dFlyTime);
            Vector2 currentXZ = Vector2.Lerp(startXZ, endXZ, dPassXZAmount);
            float currentY = 0.0f;
            currentY = dStartYSpeed * dPassTime - 0.5f * dStartYSpeed * dPassTime * dPassTime / (reachTopTimeScale * dFlyTime) + startPos.y;
            transform.position = new Vector3(currentXZ.x, currentY, currentXZ.y);
            yield return null;
        }
        while (Time.time - startTime <= dFlyTime)
        {
            float dPassTime = Time.time - startTime;
            float dPassXZAmount = Mathf.Clamp01(dPassTime / dFlyTime);
            // x and z move linearly across the whole flight, independent of the vertical phases.
            Vector2 currentXZ = Vector2.Lerp(startXZ, endXZ, dPassXZAmount);
            float currentY = 0.0f;
            // x = 1/2vo*tup
            float dUpDistance = dStartYSpeed / 2 * dFlyTime * reachTopTimeScale;
            // 1/2vo*(t - tup)^2 = 1/2atdown^2;
            float s = startPos.y + dUpDistance - endPos.y;
            ///atdown ^ 2 = 2s
            dPassTime -= dFlyTime * reachTopTimeScale;
            float dTotalTime = dFlyTime - dFlyTime * reachTopTimeScale;
            // Falls by s over the remaining time on a quadratic curve, so y reaches endPos.y when
            // the time is up.
            currentY = startPos.y + dUpDistance - s * dPassTime * dPassTime / dTotalTime / dTotalTime;
            transform.position = new Vector3(currentXZ.x, currentY, currentXZ.y);
            yield return null;
        }
        // Snaps to endPos to remove any overshoot from the last frame, then waits one frame before
        // marking the flight done.
        transform.position = endPos;
        yield return null;
        bFlyFinish = true;
        if (bRotateFinish)
        {
            OnFlyFinish();
        }
    }
}
