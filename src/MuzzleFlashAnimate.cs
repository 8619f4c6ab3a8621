/*
 * Makes a muzzle flash flicker. Every frame it sets a random scale between 0.5 and 1.5 and a
 * random z rotation between 0 and 90, keeping the x and y angles read in Start.
 */
using UnityEngine;

public class MuzzleFlashAnimate : MonoBehaviour
{
    Vector3 tmpEuler;

    void Start () {
        tmpEuler = transform.localEulerAngles;
    }

    void Update () {
        transform.localScale = Vector3.one * Random.Range(0.5f, 1.5f);
        tmpEuler.z = Random.Range(0.0f, 90.0f);
        transform.localEulerAngles = tmpEuler;
    }
}
