/*
 * Plays a track piece's animation and sound once per enable, when the player comes within 20 units
 * or at once if isOnEnablePlay is set. OnEnable re-arms the piece: it clears isPlayed, starts the
 * clip, shows the warning effect and flags a rewind. The next Update snaps the clip back to its
 * first frame, and the distance check then plays it through TrackPieceAnimation.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(TrackPieceAnimation))]
public class AutoAnim : MonoBehaviour {


    public const float DistanceToPlayerToAnim = 20.0f;
    TrackPieceAnimation TPAnim;
    bool isPlayed = false;
    bool isToRewind = false;

    public bool isOnEnablePlay = false;
    public AudioManager.Sound_List animationAudioClip;
    public bool IsLoopAnimationAudioClip = false;

	// Use this for initialization
	void Start () 
    {
        TPAnim = GetComponent<TrackPieceAnimation>();
	}
	
	// Update is called once per frame
	void Update () 
    {

        // The rewind runs before the distance check, so in the first frame after enabling the pose
        // is reset before the animation can start again; Play, setting time 0, Sample and Stop
        // together leave the object at the clip's first frame.
        if(isToRewind)
        {

            animation.enabled = true;
            animation.Rewind();

            animation.Play();
            string animName = animation.clip.name;
            animation[animName].time = 0.0f;
            animation.Sample();
            animation.Stop();

            isToRewind = false;
        }
        // Nothing plays until the player singleton exists and Start has found TrackPieceAnimation.
        if (isPlayed == false && GamePlayer.SharedInstance != null && TPAnim != null)
        {

            float diff = Vector3.Distance(transform.position, GamePlayer.SharedInstance.transform.position);
            if ((diff <= DistanceToPlayerToAnim) || isOnEnablePlay == true)
            {
                //play animation
                TPAnim.PlayAnimation();
                PlayAudioForAnimation();

                SetWarnEffectShow(false);

                // Stays set until the next OnEnable, so the animation and sound fire once per
                // activation.
                isPlayed = true;
            }
        }
    }

    public GameObject warnEffect;
    void OnEnable()
    {
        isPlayed = false;
        if (this.animation != null)
        {
            animation.enabled = true;
            isToRewind = true;
            this.animation.Play();
        }
        SetWarnEffectShow();
    }

    void PlayAudioForAnimation()
    {
        AudioManager.SharedInstance.PlaySound(animationAudioClip, IsLoopAnimationAudioClip);            
    }

    void SetWarnEffectShow(bool isShow = true)
    {
        if (warnEffect != null)
        {
            warnEffect.SetActive(isShow);
        }
    }
}
