/*
 * Reads the UIRoot component on the same object at start and does nothing further with it.
 */
using UnityEngine;

public class EditorModuleUI : MonoBehaviour {
    void Start() {
        UIRoot uiroot = this.GetComponent<UIRoot>();
    }
}
