// Stand-in for NGUI: UICenterOnChild, which scrolls its scroll view to centre a child; here it keeps which child is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target != null ? target.gameObject : null;
    }
}
