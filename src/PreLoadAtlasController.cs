/*
 * Sets itself as the static Instance on Awake; the preload step it offers only waits one frame.
 */
using UnityEngine;
using System.Collections;

public class PreLoadAtlasController : MonoBehaviour 
{
    public static PreLoadAtlasController Instance; 
    private GameObject manObj;
    private GameObject wonmanObj;
    void Awake()
    {
        Instance = this; 
    }

    public IEnumerator StartPreloadResource()
    { 
        yield return 0; 
    }
}
