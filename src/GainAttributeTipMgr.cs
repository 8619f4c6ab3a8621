/*
 * Pools floating tip items that show a gained or lost attribute. Instance loads the tip dialog
 * through UIDialogMgr on first access. GainAttributeTip reuses a free item or instantiates a new
 * one, fills it in, starts a 1 s rise-and-fade, and then restacks the in-use items by z. When an
 * item's UIUpFadeOut ends, AddItemEndAnimation moves it back to the free list. CloseAllItem hides
 * every in-use item and frees them all at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GainAttributeTipMgr : MonoBehaviour {

    private static GainAttributeTipMgr instance;
    public static GainAttributeTipMgr Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject tempObj = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_GainAttributeTipMgr);
                instance = tempObj.GetComponent<GainAttributeTipMgr>();
            }
            return instance;
        }
    }

    
    private static string g_GainTipItemPath = "UI/GainTipItem";
    public Transform mItemRoot;

    List<GainTipItem> mUseGainTipItems = new List<GainTipItem>();
    List<GainTipItem> mNoGainTipItems = new List<GainTipItem>();

    private GainTipItem InstanceGainTipItem()
    {
        // The new item is placed under mItemRoot with its local transform reset, so every tip
        // starts from the root's origin.
        GameObject newGameObj = GameObject.Instantiate(Resources.Load(g_GainTipItemPath)) as GameObject;
        newGameObj.transform.parent = mItemRoot;
        newGameObj.transform.localPosition = Vector3.zero;
        newGameObj.transform.localScale = Vector3.one;
        newGameObj.transform.localRotation = Quaternion.identity;

        GainTipItem gainTipItem = newGameObj.GetComponent<GainTipItem>();
        // If the prefab has no GainTipItem, the caller receives null.
        if (gainTipItem == null)
        {
            Debug.LogError("path is error = " + g_GainTipItemPath);
            return null;
        }

        UIUpFadeOut uIUpFadeOut = newGameObj.GetComponent<UIUpFadeOut>();
        if (uIUpFadeOut != null)
        {
            // The callback is subscribed only here, when the item is created, so pooled items do
            // not gain extra subscriptions each time they are reused.
            uIUpFadeOut.mEndCallBackFunction += AddItemEndAnimation;
        }
        return gainTipItem;
    }

    public void GainAttributeTip(eGainType gainType,int num,bool isAdd = true)
    {

        GainTipItem gainTipItem = null;
        if (mNoGainTipItems.Count > 0)
        {
            // Free items are reused from the front of the list.
            gainTipItem = mNoGainTipItems[0];
            mNoGainTipItems.RemoveAt(0);
            mUseGainTipItems.Add(gainTipItem);
        }
        else
        {
            gainTipItem = InstanceGainTipItem();
            mUseGainTipItems.Add(gainTipItem);
        }

        gainTipItem.SetGainTipItem(gainType, num, isAdd);

        float durTime = 1.0f;
        gainTipItem.StartUpFadeOut(durTime);

        //除了最新的操作外，其余的层级都发生变化.
        int count = mUseGainTipItems.Count - 1;
        // Example with three items in use: count is 2 and initialValue starts at 3. Index 2 (the
        // newest) is named "3" with z = -3, then index 1 is named "2" with z = -2. Index 0 keeps
        // its name and z.
        int initialValue = count + 1;

        Vector3 vecPos = gainTipItem.transform.localPosition;
        for (int i = count; i > 0; i--)//add = ++deep
        {
            mUseGainTipItems[i].gameObject.name = initialValue.ToString();
            vecPos = mUseGainTipItems[i].transform.localPosition;
            vecPos.z = 0- initialValue;
            initialValue--;
            mUseGainTipItems[i].transform.localPosition = vecPos;
        }
        
    }

    /// <summary>
    /// Invoked by the item's UIUpFadeOut with the item's GameObject when its animation ends.
    /// </summary>
    private void AddItemEndAnimation(GameObject go)
    {
        GainTipItem gainTipItem = go.GetComponent<GainTipItem>();
        if (go != null)
        {
            mNoGainTipItems.Add(gainTipItem);
            mUseGainTipItems.Remove(gainTipItem);
        }
    }

    public void CloseAllItem()
    {
        int count = mUseGainTipItems.Count;
        for (int i = 0; i < count; i++)
        {
            mUseGainTipItems[i].CloseItem();
        }

        // Items are moved to the free list as a block, and their own end callbacks are not relied
        // on here.
        mNoGainTipItems.AddRange(mUseGainTipItems);
        mUseGainTipItems.Clear();
    }
}
