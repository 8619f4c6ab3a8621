/*
 * Defines a MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class EntityAwardUIMgr : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
