/*
 * Scales this object evenly on all three axes by the ratio of the screen width to mBaseWidth, once
 * at Start; with mBaseWidth 640 on a 1280-pixel screen the scale becomes (2, 2, 2).
 */
using UnityEngine;

public class AdjustRoot : MonoBehaviour
{
    private UnityEngine.Transform trans;
    public int mBaseWidth;

    private void Awake()
    {
        this.trans = base.transform;
    }

    private void Start()
    {
        this.Adjust();
    }

    private void Adjust()
    {
        if (base.transform != null)
        {
            int width = Screen.width;
            float num = (float)width / (float)this.mBaseWidth;
            this.trans.localScale = new Vector3(num, num, num);
        }
    }
}
