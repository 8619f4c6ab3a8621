/*
 * Scrolls its object upward at RollSpeed units per second inside a clipped parent panel and jumps
 * back once the text has passed. The limit is the height of the child labels, summed once on first
 * enable, plus the clip height plus 2. With 300 of text, a 200 clip and a speed of 10, it loops
 * after 502 units, about 50 seconds. Enabling or disabling resets the position.
 */
using UnityEngine;

public class Roll : MonoBehaviour
{		
	private Vector3 originalLocalPos = Vector3.zero;
    private Vector3 curLocalPos = Vector3.zero;
    private float contentHeight;
    public float RollSpeed = 10.0f;
    private UILabel[] labelsInChild;
    private float clippingHeigh;

    void Awake()
    {
        originalLocalPos = transform.localPosition;
        clippingHeigh = transform.parent.GetComponent<UIPanel>().finalClipRegion.w;
    }

    void OnEnable()
    {
        curLocalPos = originalLocalPos;

        if (labelsInChild == null)
        {
            labelsInChild = gameObject.GetComponentsInChildren<UILabel>();

            if (labelsInChild != null)
            {
                contentHeight = 0.0f;
                for (int i = 0; i < labelsInChild.Length; ++i)
                {
                    contentHeight += labelsInChild[i].localSize.y;
                }
            } 
        }

    }

    void OnDisable()
    {
        curLocalPos = originalLocalPos;
    }

    void Update()
    {
        curLocalPos.y += Time.deltaTime * RollSpeed;

        transform.localPosition = curLocalPos;

        if (curLocalPos.y >= originalLocalPos.y + (contentHeight + 2 + clippingHeigh))
        {
            curLocalPos = originalLocalPos;
        }
    }
}
