/*
 * Empty component, also run in edit mode, declaring nothing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RampTextureAdvanced : MonoBehaviour
{   
}
