/*
 * Starts the game scene load and animates the loading bar to progress targets that
 * PreLoadController sets.
 */
using UnityEngine;
using System.Collections;

public class Loading : ISingleton<Loading> {
    public UISlider mProgressSprite;
    public void StartLoadLevel()
    {
        StartCoroutine("LoadLevel"); 
    }

    IEnumerator LoadLevel()
    {        
        LoadingNetDataMgr.shareInstance().DownloadNowData();
        // The async operation is not kept or awaited here; the scene switches when Unity finishes
        // loading.
        Application.LoadLevelAsync("TheGame");
        yield return 0; 
    }
    
    public  void SetProgress(float time, float progress)
    {
        // Any running tween is stopped so the new one starts from the bar's current value instead
        // of fighting it.
        iTween.Stop(this.gameObject);
        float from = mProgressSprite.value;
        // iTween calls UpdateProgress by name on each frame with the eased value.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", from, "to", progress, "time", time, "easeType", iTween.EaseType.easeOutSine, "onupdate", "UpdateProgress", "onupdatetarget", this.gameObject));
        
    }

    void UpdateProgress(float to)
    {	
        mProgressSprite.value = to;
    }
}
