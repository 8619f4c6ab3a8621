/*
 * Builds a sprite-based level map. On first open it creates one SpaceLevelItem per level config
 * entry, pads with grey placeholders up to 30 slots, then dots the path between neighbouring items
 * with point sprites. Later opens reuse the items, re-run setup only for the config entries, and
 * refresh the points instead of recreating them. Whether levelItemList and pointDataList are empty
 * decides between building and refreshing. Creation order in levelItemList is also the order the
 * dotted path follows.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelMap : MonoBehaviour
{
    /// <summary>
    /// The distance from a segment's first item at which the first point goes; it doubles after
    /// each point.
    /// </summary>
    private const float AVERAGER_DISTANCE = 0.1f;
    public UISprite pointSpr;

    public SpaceLevelItem redItem;

    public SpaceLevelItem whiteItem;

    public SpaceLevelItem greenItem;

    public SpaceLevelItem purpleItem;

    public Material normalMtl;

    public Material geyMtl;

    public Transform LayerTopTrans;

    public Transform PointRoot;

    private List<SpaceLevelItem> levelItemList = new List<SpaceLevelItem>();

    private List<PointData> pointDataList = new List<PointData>();



    /// <summary>
    /// Indexed by slot. The first build reads at least entries 0 to 29, and more if there are over
    /// 30 config entries.
    /// </summary>
    public List<Transform> positons;

    private enum SpaceLevelItemColor
    {
        White,
        Red,
        Green,
        Purple
    };
    public void OpenLevelMap()
    {
        NGUITools.SetActive(this.gameObject, true);
        updateLevelItems();
    }
    public void CloseLevelMap()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    private void updateLevelItems()
    {
        Material mtl = null;
        int nIndex = 0;
        if (levelItemList != null && levelItemList.Count == 0)
        {
            foreach (KeyValuePair<int, FubenConfigData> item in LoadConfigMgr.Instance.mDicFbConfigData)
            {
                // Every item is created from the red prefab.
                SpaceLevelItem newItem = generateItem(SpaceLevelItemColor.Red);
                if (item.Value.bIsOpen == true)
                {
                    mtl = normalMtl;
                }
                else
                {
                    mtl = geyMtl;
                }
                newItem.SetupLevelItem(nIndex + 1,item.Value.nLevelID, positons[nIndex], item.Value.bIsOpen,mtl);
                nIndex++;

            }

            // Placeholder slots get level id 0 and stay closed and grey. With 12 config entries,
            // slots 13 to 30 are placeholders.
            for (int i = nIndex; i < 30; i++)
            {
                SpaceLevelItem newItem = generateItem(SpaceLevelItemColor.Red);

                newItem.SetupLevelItem(i + 1, 0, positons[i], false, geyMtl);
            }
        }
        else
        {
            // Reuses items by index; placeholders are not touched again.
            foreach (KeyValuePair<int, FubenConfigData> item in LoadConfigMgr.Instance.mDicFbConfigData)
            {
                SpaceLevelItem lastItem = levelItemList[nIndex];
                if (item.Value.bIsOpen == true)
                {
                    mtl = normalMtl;
                }
                else
                {
                    mtl = geyMtl;
                }
                lastItem.SetupLevelItem(nIndex + 1,item.Value.nLevelID, positons[nIndex], item.Value.bIsOpen, mtl);
                nIndex++;

            }
        }

        //Drawing the points
        if (pointDataList != null && pointDataList.Count == 0)
        {
            drawPoint();
        }
        else
        {
            updatePointStatus();
        }

    }


    /// <summary>
    /// Creates the prefab for the colour, parents it under LayerTopTrans at unit scale and appends
    /// it to levelItemList. An unmatched colour returns null.
    /// </summary>
    private SpaceLevelItem generateItem(SpaceLevelItemColor color)
    {
        SpaceLevelItem item = null;
        switch (color)
        {
            case SpaceLevelItemColor.Green:
                item = Instantiate(greenItem) as SpaceLevelItem;
                break;
            case SpaceLevelItemColor.Purple:
                item = Instantiate(purpleItem) as SpaceLevelItem;
                break;
            case SpaceLevelItemColor.Red:
                item = Instantiate(redItem) as SpaceLevelItem;
                break;
            case SpaceLevelItemColor.White:
                item = Instantiate(whiteItem) as SpaceLevelItem;
                break;
        }

        if (item != null)
        {
            item.transform.parent = LayerTopTrans;
            item.transform.localScale = Vector3.one;

            levelItemList.Add(item);
        }

        return item;
    }

    /// <summary>
    /// Walks each pair of neighbouring items, sampling t in steps of 0.2, and places a point
    /// whenever the distance from the first item reaches the threshold, which then doubles, so the
    /// dots thin out toward the next item. For items 2.0 apart, the samples at 0.4, 0.8, 1.2 and
    /// 1.6 pass thresholds 0.1, 0.2, 0.4 and 0.8.
    /// </summary>
    private void drawPoint()
    {
        Vector3 pot = Vector3.zero;
        int nIndex = 0;
        float nSectionIndex = 0.0f;
        float averageDis = 0.0f;
        float needDraw = AVERAGER_DISTANCE;
        while (nIndex < levelItemList.Count - 1)
        {
            pot = Vector3.Lerp(levelItemList[nIndex].transform.position, levelItemList[nIndex + 1].transform.position, nSectionIndex);
            nSectionIndex += 0.2f;
            averageDis = Vector3.Distance(levelItemList[nIndex].transform.position, pot);
            if (averageDis >= needDraw)
            {
                // Each point takes its open state and level id from the segment's starting item.
                generatePoin(levelItemList[nIndex].bIsOpen,levelItemList[nIndex].LevelID,pot);
                needDraw += needDraw;
            }

            // Past the end of the segment, moves to the next pair and resets the threshold.
            if (nSectionIndex > 1)
            {
                nSectionIndex = 0;
                nIndex++;
                needDraw = AVERAGER_DISTANCE;
            }

        }
    }
    /// <summary>
    /// Creates a sprite under PointRoot at the given world position and records it with its level
    /// id and initial state.
    /// </summary>
    private void generatePoin(bool bIsOpen,int LevelId,Vector3 worldPos)
    {
        UISprite point = null;

        GameObject pointObj = Instantiate(pointSpr.gameObject) as GameObject;
        if (pointObj != null)
        {
            point = pointObj.GetComponent<UISprite>();
        }
        point.transform.parent = PointRoot;
        point.transform.position = worldPos;
        point.transform.localRotation = Quaternion.identity;
        point.transform.localScale = Vector3.one;

        PointData data = new PointData();
        data.LevelId = LevelId;
        data.spr = point;
        data.UpdatePointStatus(bIsOpen);
        pointDataList.Add(data);
       
    }

    /// <summary>
    /// Marks as open every point whose level id is positive and below CurrentLevelID. It never
    /// turns a point back to closed, and placeholder points with id 0 keep their drawn state.
    /// </summary>
    private void updatePointStatus()
    {
        int nCurrentLevelId = GameProfile.SharedInstance.CurrentLevelID;
        foreach (PointData item in pointDataList )
        {
            if (item.LevelId > 0 && item.LevelId < nCurrentLevelId)
            {
                item.UpdatePointStatus(true);
            }
        }
    }

    private class PointData
    {
        public int LevelId;
        public UISprite spr;
        public PointData()
        {

        }

        public void UpdatePointStatus(bool isOpen)
        {
            // Open points use "Point1" and closed ones "Point2".
            if (isOpen)
            {
                spr.spriteName = "Point1";
            }
            else
            {
                spr.spriteName = "Point2";
            }
        }
    }
}
