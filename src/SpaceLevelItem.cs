using UnityEngine;

/// <summary>
/// A level button of the space-style level map (LevelMap): placed on its map position, numbered,
/// and drawn with the open or the grey material. LevelID 0 is an empty slot.
/// </summary>
public class SpaceLevelItem : MonoBehaviour
{
    public UILabel mIndexLab;
    public Renderer mRenderer;

    public int LevelID { get; private set; }
    public bool bIsOpen { get; private set; }

    public void SetupLevelItem(int index, int levelId, Transform pos, bool isOpen, Material mtl)
    {
        LevelID = levelId;
        bIsOpen = isOpen;
        transform.position = pos.position;
        mIndexLab.text = index.ToString();
        mRenderer.material = mtl;
    }
}
