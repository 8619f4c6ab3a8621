/*
 * One prize box in the boss lottery grid. A box starts covered by a mask sprite chosen by its
 * quality, then reveals its prize with a two-stage tween. ResetData restores the covered state and
 * SetData fills in the prize icon and amount. Play shrinks the mask, then grows the icon, and
 * shows the amount only after both tweens have finished.
 */
using UnityEngine;

public class BossLotteryItem : MonoBehaviour {
	public UILabel mItemNum;
	public UISprite mMaskSprite;
	public UISprite mItemIconSprite;

	public int mQuality  { get; set; }

	/// <summary>
	/// Looks up the box config by quality to pick the mask sprite. An unknown quality leaves the
	/// previous sprite in place.
	/// </summary>
	public void SetQuality(int quality)
	{
		mQuality = quality;
		var dicBossBox = LoadConfigMgr.Instance.mBossBoxConfigData;
		BossBoxConfigData box = null;
		if (dicBossBox.TryGetValue (mQuality, out box)) {
			mMaskSprite.spriteName = "" + box.strBoxSpriteName;
		}
	}

	public void ResetData()
	{
		mMaskSprite.gameObject.SetActive (true);
		mItemIconSprite.gameObject.SetActive (false);
		mItemNum.gameObject.SetActive (false);
	}

	public void SetData(BossLotteryConfig data, int num)
	{
		// Shows the amount as, for example, "x3" when num is 3. The label stays hidden until the
		// reveal finishes.
		mItemNum.text = "x" + num;
		UIDialogMgr.Instance.SetGoodsItemSprite ((PrizeGoodsType)data.itemType, mItemIconSprite, data.itemID);
	}

	public void Play()
	{

		mMaskSprite.transform.localScale = Vector3.one;
		// iTween calls the completion method by name on this object, so renaming ScaleOutItemFinsh
		// breaks the chain. The mask shrinks to 0.001 scale over 0.5 s.
		iTween.ScaleTo(mMaskSprite.gameObject, iTween.Hash("scale", Vector3.one * 0.001f, "time" , 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "ScaleOutItemFinsh", "oncompletetarget", this.gameObject));
	}

	private void ScaleOutItemFinsh()
	{
		mMaskSprite.gameObject.SetActive (false);
		mItemIconSprite.gameObject.SetActive (true);
		// The icon starts near zero so that its bounce from 0.001 to full scale over 0.5 s makes
		// the whole reveal about 1 s long.
		mItemIconSprite.transform.localScale = Vector3.one * 0.001f;
		iTween.ScaleTo(mItemIconSprite.gameObject, iTween.Hash("scale", Vector3.one, "time" , 0.5f, "easetype", iTween.EaseType.easeOutBounce, "oncomplete", "ScaleInItemFinsh", "oncompletetarget", this.gameObject));
	}

	private void ScaleInItemFinsh()
	{
		mItemNum.gameObject.SetActive (true);
	}
	
	
}
