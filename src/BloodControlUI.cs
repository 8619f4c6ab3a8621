/*
 * Keeps a pool of health-bar widgets under this object and routes open, close and value updates to
 * the widget bound to a given Transform. AppandBloodItem first looks for the widget already bound
 * to the target. It then falls back to any inactive widget. Only after that does it load and
 * instantiate a new one, so hidden widgets are recycled before the pool grows. Close and update
 * calls for a target with no bound widget do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodControlUI : MonoBehaviour 
{
    private const string g_ItemPath = "UI/BloodItem";
    /// <summary>
    /// Every widget ever instantiated stays here; entries are never removed, only hidden and
    /// reused.
    /// </summary>
    private List<BloodItemUI> mBloodItemUIList = new List<BloodItemUI>();

    public BloodControlUI()
    { 
        
    }

    public void OpenBloodControlUI()
    {
        if (!this.gameObject.active)
            this.gameObject.active = true;
    }
    public void CloseBloodControlUI()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Linear search that returns the first widget whose mTarget is this Transform, or null. A
    /// widget hidden by its own timer keeps its target, so it is still found here.
    /// </summary>
    private BloodItemUI GetBloodItemUI(Transform target)
    {
        for (int i = 0; i < mBloodItemUIList.Count; i ++ )
        {
            if (mBloodItemUIList[i].mTarget == target)
                return mBloodItemUIList[i];
        }
        return null;
    }

    /// <summary>
    /// Logs and returns null when the prefab or its BloodItemUI component is missing; only a clone
    /// that has the component joins the pool.
    /// </summary>
    private BloodItemUI InstanceItem()
    {
        Object obj = Resources.Load(g_ItemPath);
        if (obj == null)
        {
            Debug.LogError("加载不到 blood item path = UI/BloodItem");
            return null;
        }
        GameObject clone = Object.Instantiate(obj) as GameObject;
        clone.transform.parent = this.transform;
        clone.transform.localPosition = Vector3.zero;
        clone.transform.localScale = Vector3.one;
        clone.transform.localRotation = Quaternion.identity;
        BloodItemUI item = clone.GetComponent<BloodItemUI>();
        if (item == null)
        {
            Debug.LogError("查找不到 类BloodItemUI path = UI/BloodItem");
            return null;
        }
        mBloodItemUIList.Add(item);
        return item;
    }

    public void AppandBloodItem(Transform target)
    {
        BloodItemUI bloodUIitem = GetBloodItemUI(target);
        if (bloodUIitem == null)
        {
            // Reuses the first hidden widget; OpenBloodItemUI overwrites whatever target it held.
            for (int i = 0; i < mBloodItemUIList.Count; i++)
            {
                if (!mBloodItemUIList[i].gameObject.active)
                {
                    bloodUIitem = mBloodItemUIList[i];
                    break;
                }
            }
            
        }

        if (bloodUIitem == null)
           bloodUIitem = InstanceItem();

        if (bloodUIitem == null)
            return;

        bloodUIitem.OpenBloodItemUI(target);
    }

    public void CloseBloodItem(Transform target)
    {
        BloodItemUI item = GetBloodItemUI(target);
        if(item != null)
            item.CloseBloodItemUI();
    }

    public void UpdataTargetBlood(Transform target, float targetValue)
    {
        BloodItemUI item = GetBloodItemUI(target);
        if (item != null)
            item.UpdataBlood(targetValue);
    }
}
