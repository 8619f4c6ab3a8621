// Stand-in for NGUI: UISlider, a value between 0 and 1 (nothing is drawn).
using UnityEngine;

public class UISlider : MonoBehaviour
{
    [HideInInspector][SerializeField] float rawValue = 1f;

    public float value
    {
        get { return rawValue; }
        set { rawValue = Mathf.Clamp01(value); }
    }

    [System.Obsolete("Use 'value' instead")]
    public float sliderValue { get { return this.value; } set { this.value = value; } }
}
