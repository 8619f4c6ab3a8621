/*
 * Tutorial pointer that places a hand, with an optional character sprite, over a target UI object.
 * Open starts a coroutine that moves the pointer at the end of the frame. If the target has no
 * UIPanel, one is added with a high render queue and depth so the target draws in front, and Close
 * destroys only that added panel. With no target, the pointer goes to the bottom-left corner of
 * the UI camera's view.
 */
using UnityEngine;

//展示点击
public class PELRIMEXTutorialHandClick : MonoBehaviour
{
	public GameObject mUIShowRoot;
	public UISprite mHeidiSprite;
	public UISprite mFingerSprite;

	private static PELRIMEXTutorialHandClick instance;
	public static PELRIMEXTutorialHandClick Instance
	{
		get
		{
			if(instance == null)
			{
				GameObject uiNpcGo = UIDialogMgr.Instance.LoadDialog(eLoadDialog.eLoadDialog_PELRIMEXHandClick);
				instance = uiNpcGo.GetComponent<PELRIMEXTutorialHandClick>();
			}
			return instance;
		}
	}

	GameObject mCurrentObj;
	UIPanel mAddedPanel;

	void Awake()
	{
	}

	System.Collections.IEnumerator waitUpdata(GameObject go)
	{
		// Runs at the end of the frame so the pointer goes to where the target is after this
		// frame's updates.
		yield return new WaitForEndOfFrame();

		// A second Open on the same target keeps the panel that the first one added.
		if(mCurrentObj!=go)
			mAddedPanel = null;
		mCurrentObj = go;
		if(go!=null)
		{
			UIPanel panel = go.GetComponent<UIPanel>();
			if(panel==null)
			{
				panel = go.AddComponent<UIPanel>();
				mAddedPanel = panel;
				//默认值
				panel.renderQueue = UIPanel.RenderQueue.StartAt;
				panel.startingRenderQueue = 6000;//比较大确保在右边UI的前面
				panel.depth = 28;//大于右边本身ui的深度
				// Turning the object off and on makes its widgets register with the newly added
				// panel.
				go.gameObject.SetActive(false);
				go.gameObject.SetActive(true);
			}
			
			mUIShowRoot.transform.position = go.transform.position;

			//防止特殊情况下出现深度错层
			Vector3 pos = mUIShowRoot.transform.localPosition;
			pos.z = 0;
			mUIShowRoot.transform.localPosition = pos;
		}
		else
		{
			Vector3 pos = Vector3.zero;
			// Viewport (0,0) is the bottom-left corner of the UI camera's view.
			pos = UIDialogMgr.Instance.mUICamer.ViewportToWorldPoint(pos);
			pos.z = 0;
			mUIShowRoot.transform.position = pos;
		}
	}

	public  void Open(GameObject go,bool isShowHeidi=true,eFingerDirection efingerDir=eFingerDirection.eFingerDirection_Down)
	{
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(mHeidiSprite.gameObject, isShowHeidi);
		StartCoroutine(waitUpdata(go));
		// Rotation is the direction's enum value times 90 degrees about z, e.g. a value of 1 turns
		// the finger 90 degrees.
		mFingerSprite.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(int)efingerDir*90));
	}

	public void Close()
	{
		NGUITools.SetActive(gameObject, false);
		// A panel that the target already had is left in place; only mAddedPanel is ever
		// destroyed.
		if(mCurrentObj!=null)
		{
			UIPanel panel = mAddedPanel;
			mAddedPanel = null;
			// Removes the UIPanel added by Open so the target returns to its normal draw order.
			if(panel!=null)
				Destroy( panel );
		}
	}

	public bool GetIsActive()
	{
		return NGUITools.GetActive(gameObject);;
	}

}
