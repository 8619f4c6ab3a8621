using UnityEngine;
/// <summary>
///   Cell4 的数据结构
/// </summary>
public class CellData : MonoBehaviour {

    /// <summary>
    /// Data defaults to -1, and it is kept separate from DataString.
    /// </summary>
    public string DataString;
    public int Data = -1;
    public Transform cellParent;
    // Use this for initialization
    void Start() {

    }
}
