using UnityEngine;

/// <summary>
/// Plays the animation of an animated part of a track piece (see AutoAnim).
/// </summary>
public class TrackPieceAnimation : MonoBehaviour
{
    public void PlayAnimation()
    {
        animation.Play();
    }
}
