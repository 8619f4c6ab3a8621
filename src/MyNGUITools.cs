/*
 * Holds one UIFont and one UIAtlas reference; it has no behaviour of its own.
 */
using UnityEngine;

public class MyNGUITools : MonoBehaviour {
	
	public UIFont uiFont;
	
	public UIAtlas uiAtlas;
}
