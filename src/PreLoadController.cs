/*
 * Drives the startup preload as one coroutine chain. It loads config tables, then builds the track
 * prefab pools, then runs the atlas step, and finally starts the game scene load. After each step
 * it tweens the loading bar to the next target and waits. The object survives scene loads, so the
 * pools parented under it persist.
 */
using UnityEngine;
using System.Collections;

public class PreLoadController : MonoBehaviour
{
    public static PreLoadController Instance;
    private int mIndex = 0;
    /// <summary>
    /// These two arrays are read in pairs by mIndex. Step k tweens to mProgress[k] over
    /// mwaitTime[k] seconds and then waits that long; for example, step 0 goes to 0.3 in 0.1 s.
    /// There are three entries for three steps.
    /// </summary>
    private float[] mwaitTime = { 0.1f, 0.5f, 0.2f };
    private float[] mProgress = { 0.3f, 0.8f, 1.0f };
    void Awake()
    {
        Instance = this;
        // Kept across scene loads so the child PoolMgr object and its pools survive the switch to
        // the game scene.
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(StartPreloadResource());
    }

    IEnumerator StartPreloadResource()
    {        
        GameObject preObj = null;
        preObj = CreatePreLoadObj("ConfigPreLoad");
        ConfigPreLoad tConfigScript = preObj.AddComponent<ConfigPreLoad>();
        yield return StartCoroutine(tConfigScript.StartPreLoad());
        ISingleton<Loading>.Instance.SetProgress(mwaitTime[mIndex], mProgress[mIndex]);
        yield return new WaitForSeconds(mwaitTime[mIndex++]);

        // This object becomes the parent of every SpawnPool that PreLoadTrackBuilder creates.
        GameObject poolMgr = CreatePreLoadObj("PoolMgr");

        preObj = CreatePreLoadObj("TrackBuildPrefabe");
        PreLoadTrackBuilder tTrackScript = preObj.AddComponent<PreLoadTrackBuilder>();
        yield return StartCoroutine(tTrackScript.StartPreLoad(poolMgr));
        ISingleton<Loading>.Instance.SetProgress(mwaitTime[mIndex], mProgress[mIndex]);
        yield return new WaitForSeconds(mwaitTime[mIndex++]);

        // PreLoadAtlasController.Instance must already be set by its own Awake.
        yield return StartCoroutine(PreLoadAtlasController.Instance.StartPreloadResource());
        ISingleton<Loading>.Instance.SetProgress(mwaitTime[mIndex], mProgress[mIndex]);
        yield return new WaitForSeconds(mwaitTime[mIndex++]);

        // The scene load starts only after all three steps and their waits have finished.
        ISingleton<Loading>.Instance.StartLoadLevel();
        yield return 0;
    }

    GameObject CreatePreLoadObj(string strObjName)
    {
        GameObject preObj = new GameObject(strObjName);
        Transform objTrans = preObj.transform;
        objTrans.parent = transform;
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        return preObj;
    }
}
