/*
 * Holds a single length, 100 by default, editable in the Inspector.
 */
using UnityEngine;

public class LongBounceLenght : MonoBehaviour {
    public float Lenght = 100f;

}
