/*
 * Drives a target's animation that plays only after an outside call to TriggerAnimtion, not by
 * distance. OnEnable clears the played and triggered flags and marks a rewind, which the next
 * Update performs by sampling the clip at time zero. A later Update that finds the trigger set
 * plays the animation once through TrackPieceAnimation, along with an optional one-shot sound.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]//关联该gameobject的组件
[RequireComponent(typeof(TrackPieceAnimation))]

//转向靶动画
public class AutoAnimForTargetShoot : MonoBehaviour
{

    public const float DistanceToPlayerToAnim = 20.0f;
    TrackPieceAnimation TPAnim;//动画状态
    bool isPlayed = false;//是否在播放
    bool isToRewind = false;
    public bool isTriggerAnimtion = false;
    float time;
    public AudioClip animationAudioClip;

    // Use this for initialization
    void Start()
    {
        time = 0;
        isTriggerAnimtion = false;
        TPAnim = GetComponent<TrackPieceAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isToRewind)
        {
            animation.Play();
            string animName = animation.clip.name;
            animation[animName].time = 0.0f;
            animation.Sample();
            animation.Stop();

            isToRewind = false;
        }
        // All four conditions must hold, so a trigger that arrives before the player singleton
        // exists waits until it does.
        if (isPlayed == false && GamePlayer.SharedInstance != null && TPAnim != null && isTriggerAnimtion == true)
        {
            //play animation
            TPAnim.PlayAnimation();//播放动画
            isPlayed = true;
            PlayAudioForAnimation();//播放动画声响
        }
    }

    void OnEnable()
    {
        isPlayed = false;
        isTriggerAnimtion = false;
        if (this.animation != null)
        {
            animation.enabled = true;
            isToRewind = true;
        }
    }

    void PlayAudioForAnimation()
    {
        if (animationAudioClip != null)
        {
            // Every call adds another AudioSource component to the object before playing the clip.
            this.gameObject.AddComponent<AudioSource>();
            this.audio.PlayOneShot(animationAudioClip);//播放声效
        }
    }

    /// <summary>
    /// Depth-first search: looks for a direct child with the name first, then recurses into each
    /// child in order, and returns the first match or null if none exists.
    /// </summary>
    GameObject GetChildByName(string name, GameObject go)//找到子物体使用
    {
        GameObject result = null;
        Transform findTrans = go.transform.FindChild(name);
        if (findTrans != null)
        {
            return findTrans.gameObject;
        }

        if (go.transform.childCount > 0)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform tempTrans = go.transform.GetChild(i);

                result = GetChildByName(name, tempTrans.gameObject);
                if (result != null)
                {
                    return result;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Arms the animation; it plays on the next Update unless it has already played since the last
    /// enable.
    /// </summary>
    public void TriggerAnimtion()//激活设置
    {
        isTriggerAnimtion = true;
    }
}
