/*
 * Toggles a tab's look. Select shows the front and hides the background, and UnSelect does the
 * reverse.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
    public GameObject background;
    public GameObject front;

    public void Select()
    {
        background.SetActive(false);
        front.SetActive(true);
    }

    public void UnSelect()
    {
        background.SetActive(true);
        front.SetActive(false);
    }

}
