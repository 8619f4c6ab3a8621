// Stand-in for NGUI: UIGrid, which lays its children out in cells, in rows (Horizontal) or columns (Vertical).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    // Cells per row (or column) before the next one starts; 0 for no limit.
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // NGUI springs the children into place; here they are placed at once either way.
    public bool animateSmoothly = false;
    public bool hideInactive = true;

    bool mReposition = false;

    // Lays the children out on the next Update.
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    // The children to lay out (active ones when hideInactive), in order.
    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || NGUITools.GetActive(t.gameObject)) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) Sort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) Sort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) Sort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    // A stable sort, so equal keys keep the order of the hierarchy.
    static void Sort(List<Transform> list, System.Comparison<Transform> compare)
    {
        List<Transform> sorted = new List<Transform>(list);
        sorted.Sort((a, b) =>
        {
            int c = compare(a, b);
            return c != 0 ? c : list.IndexOf(a).CompareTo(list.IndexOf(b));
        });
        list.Clear();
        list.AddRange(sorted);
    }

    public void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
