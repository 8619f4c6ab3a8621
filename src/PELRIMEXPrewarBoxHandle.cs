/*
 * Plays a mystery box opening sequence and grants its prize. PlayOpenBox clears any previous run
 * and starts a coroutine. The coroutine bobs a new box instance for 1.2 seconds and plays its open
 * animation. It then adds the prize to the player and refreshes the money display and the
 * lower-half list. Finally it shows the prize model growing and spinning while the box moves off
 * screen. Update keeps the prize spinning until the coroutine hides this object.
 */
using UnityEngine;
using System.Collections;

public class PELRIMEXPrewarBoxHandle : MonoBehaviour
{
	[SerializeField]
	private GameObject mysteryBoxPrefab;

	[SerializeField]
	private GameObject slot;

	[SerializeField]
	private UILabel mTips;

	private GameObject currentMysteryItem;

	private Vector3 _outOfScreenPosition = new Vector3(0f, -1000f, 0f);

	private GameObject currentOtherItem;

	private bool bRotateOtherItem;

	private const float REMOVE_CELEBRATION_POPUP_AFTER_OPEN		= 0.7f;

	public void PlayOpenBox() {

		// The tween coroutines are also started on this behaviour, so stopping everything here
		// also ends any earlier run's tweens. Without this, an earlier run could still move or
		// hide objects after a restart.
		StopAllCoroutines ();

		if (currentMysteryItem != null) {
			Destroy (currentMysteryItem);
			currentMysteryItem = null;
		}

		if (currentOtherItem != null) {
			Destroy (currentOtherItem);
			currentOtherItem = null;
		}

		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.BoxUIOpen, false, 1f, 1f, false);

		// Cleared so that Update spins nothing until the sequence reaches its last phase.
		bRotateOtherItem = false;

		mTips.text = string.Empty;

		StartCoroutine (StartToInitPrizeItem ());
	}

	IEnumerator StartToInitPrizeItem () {
		
		// Waits for the end of the frame, after the deactivation and cleanup done by PlayOpenBox,
		// before creating the new box.
		yield return new WaitForEndOfFrame();

		currentMysteryItem = NGUITools.AddChild(slot, mysteryBoxPrefab);

		NGUITools.SetLayer(currentMysteryItem, gameObject.layer);

		float dCurrentTime = Time.time;
		
		float dMinY = -12f;
		
		float dMaxY = 12f;
		
		float lastTime = dCurrentTime;
		
		float dSpeed = 50f;
		
		Vector3 vctCurrentMysItem = Vector3.zero;
		
		float movement = 0f;
		
		bool bAdd = true;
		
		// Bobs the box vertically at 50 units per second. Outside the band from -12 to 12, the box
		// moves back toward the band and the direction is set to match. Inside the band, it keeps
		// going the current way. Movement is scaled by the time since the last frame, so the speed
		// does not depend on frame rate.
		while ((Time.time - dCurrentTime) < 1.2f) {
			
			vctCurrentMysItem = currentMysteryItem.transform.localPosition;
			
			movement = (Time.time - lastTime) * dSpeed;
			
			if (vctCurrentMysItem.y > dMaxY) {
				
				vctCurrentMysItem.y -= movement;

				bAdd = false;

			} else if (vctCurrentMysItem.y < dMinY) {

				vctCurrentMysItem.y += movement;

				bAdd = true;

			} else {

				vctCurrentMysItem.y += (bAdd ? movement : -movement);
			}

			currentMysteryItem.transform.localPosition = vctCurrentMysItem;

			lastTime = Time.time;

			yield return null;
		}

		// Uses an Animation found on a child, not on the box root. The clip is played only when
		// that Animation has a state with this name.
		Animation ani = (Animation)GetAnimationOnlyInChild(currentMysteryItem);

		if (ani != null) {

			if (ani ["Chao_Ren_Open"]) {
				ani.Play("Chao_Ren_Open");
			}
		}

		AudioManager.SharedInstance.PlaySound(AudioManager.Sound_List.OpenBox, false, 1f, 1f, false);
		
		yield return new WaitForSeconds(0.23f);
		
		// The prize is always the entry at index 0 for a bought box.
		CelebrationReward prize = RewardManager.getDataByIndex(0, Mystery_Box_Prop.MYSTERY_BOX_TYPE.bought_box);

		PrizeShowData item = new PrizeShowData ();
		
		item.eGoodsType = (PrizeGoodsType)prize.itemtype;
		
		item.nGoodsId   = prize.id;
		
		item.nGoodsNum  = prize.amount;

		string dec 		= string.Empty;
		
		//add prize
		PlayerStats player = GameProfile.SharedInstance.Player;

		ItemData tItemData = null;
		
		if (LoadConfigMgr.Instance.mDicItemData.TryGetValue (item.nGoodsId, out tItemData)) {
			
			eItemType itemType = (eItemType)tItemData.nItemType;
			
			// Coin and diamond prizes pass a message code as the description. All other item types
			// pass an empty string.
			if (itemType == eItemType.ItemType_Coin) {
				
				dec = (int)AchievementData.GameMsg.Game_Money + string.Empty;
				
			} else if (itemType == eItemType.ItemType_Diamond) {
				
				dec = (int)AchievementData.GameMsg.Game_Diamond + string.Empty;
			}
		}
		
		player.CommonAddAwardItem(item.eGoodsType, item.nGoodsId, item.nGoodsNum, dec);

		////add prize end
		WndCharacterSelectUIMgr.Instance.mPlayBgMgr.UpdataPlayerMoney();

		// Refreshes the lower-half list without resetting its scroll position, so owned counts
		// update in place.
		PELRIMEXPrewarPropsMgr.Instance.mPELRIMEXPrewarPropsMainUI.mLowerHalfUI.UpdataLowerHalfUI(false);

		mTips.text = prize.infos;
		
		// The prize model starts at one tenth scale. Over 2 seconds it grows to full size while
		// turning 720 degrees about Y.
		currentOtherItem = NGUITools.AddChild(slot, (GameObject)Resources.Load(prize.model, typeof (GameObject)));
		
		currentOtherItem.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

		NGUITools.SetLayer(currentOtherItem, gameObject.layer);

		StartCoroutine(MyTweenManager.Instance.RotateGameObject(currentOtherItem.transform, 2f, new Vector3(0f, 720f, 0f), null));

		StartCoroutine(MyTweenManager.Instance.ScaleGameObject(currentOtherItem.transform, 2f, Vector3.one, null));

		yield return new WaitForSeconds(0.3f);

		StartCoroutine(MyTweenManager.Instance.MoveGameObject(currentMysteryItem.transform, REMOVE_CELEBRATION_POPUP_AFTER_OPEN, _outOfScreenPosition, null));

		// Timeline after the prize appears: the box starts leaving after 0.3 s, the steady spin
		// starts 1.7 s later, and the object hides 2 s after that.
		yield return new WaitForSeconds(1.7f);

		bRotateOtherItem = true;

		yield return new WaitForSeconds(2f);

		NGUITools.SetActive(gameObject, false);
	}

	private void Update() {

		if (bRotateOtherItem && currentOtherItem != null) {
			// Turns one degree per frame, so the spin speed follows the frame rate.
			currentOtherItem.transform.Rotate (Vector3.up * 1);
		}
	}

	// util function
	private Animation GetAnimationOnlyInChild(GameObject obj) {
		
		// GetComponentsInChildren also returns components on the object itself. The root's own
		// Animation is therefore skipped, and the first one found below it is returned, or null if
		// there is none.
		Animation[] anis = obj.GetComponentsInChildren<Animation>();
		
		foreach (Animation ani in anis) {
			if (ani.gameObject.gameObject == obj)
				continue;
			
			return ani;
		}
		
		return null;
	}
}
