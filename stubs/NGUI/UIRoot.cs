// Stand-in for NGUI: UIRoot, the top of a UI hierarchy (no screen scaling here).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
