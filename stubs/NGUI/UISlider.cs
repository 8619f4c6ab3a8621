// Stand-in for NGUI: UISlider, a value between 0 and 1 (nothing is drawn); onChange runs when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    // The slider whose onChange is running.
    public static UISlider current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [HideInInspector][SerializeField] float rawValue = 1f;

    public float value
    {
        get { return rawValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (rawValue == val) return;
            rawValue = val;
            if (current == null)
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    [System.Obsolete("Use 'value' instead")]
    public float sliderValue { get { return this.value; } set { this.value = value; } }
}
