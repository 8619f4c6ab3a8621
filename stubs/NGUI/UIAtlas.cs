// Stand-in for NGUI: UIAtlas, a sprite sheet; here only a named object that sprites refer to.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
