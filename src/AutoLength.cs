using UnityEngine;

public class AutoLength : MonoBehaviour {
	
	public	UILabel mTarget;
	public  UISprite mAutoSprite;
	public float   offsetX; 
	// Update is called once per frame
	void Update () {
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds (mTarget.transform);
		// The sprite width is the label's full width plus offsetX, truncated. For example, 80.6 +
		// 20 gives 100.
		mAutoSprite.width =(int)( b.extents.x*2 + offsetX);
	}
}
