// Stand-in for NGUI: NGUITools, helpers for object trees (adding children, activating, layers).
using UnityEngine;

public static class NGUITools
{
    // Copies `prefab` under `parent` with a reset local transform, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // As NGUI: activating also activates the children, all the way down, wherever every child is inactive.
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0, imax = t.childCount; i < imax; ++i)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
            Activate(t.GetChild(i));
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    // Sets the layer of `go` and of everything under it.
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
            SetLayer(t.GetChild(i).gameObject, layer);
    }
}
