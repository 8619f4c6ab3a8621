using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills a list window: one row per data entry, reusing the rows made before and making the
/// missing ones from the row prefab under root; rows beyond the data are closed.
/// </summary>
public static class UIUpdateItemUtility
{
    /// <summary>
    /// A list row: Setup shows one data entry, CloseSelf hides the row.
    /// </summary>
    public interface IUtilityItem
    {
        void Setup<D>(D data);
        void CloseSelf();
    }

    /// <summary>
    /// A null data list closes every row.
    /// </summary>
    public static void UpdateItem<TData, TItem>(List<TData> datas, List<TItem> items, GameObject itemPrefab, Transform root, UIGrid grid)
        where TItem : MonoBehaviour, IUtilityItem
    {
        int count = datas == null ? 0 : datas.Count;

        for (int i = 0; i < count; i++)
        {
            if (i >= items.Count)
            {
                items.Add(NGUITools.AddChild(root.gameObject, itemPrefab).GetComponent<TItem>());
            }
            items[i].Setup(datas[i]);
        }

        for (int i = count; i < items.Count; i++)
        {
            items[i].CloseSelf();
        }

        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
