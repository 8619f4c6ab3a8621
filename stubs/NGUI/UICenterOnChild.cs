// Stand-in for NGUI: UICenterOnChild, which scrolls its scroll view to centre a child; here nothing scrolls.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target) { }
}
