// Stand-in for NGUI: UIFont, a bitmap font; here only a named object that labels could refer to.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
