/*
 * Shows the player's HP as "current/max" text and as a fill bar, and toggles a blood effect
 * object. Instance refers to whichever HeadControl ran Awake last.
 */
using UnityEngine;

public class HeadControl : MonoBehaviour
{
	private static HeadControl inc;
	public static HeadControl Instance{
		get{
			return inc;
		}
	}

	void Awake ()
	{
		inc = this;
	}

	public UISprite mHeadSprite;
	public UISprite mHeadHpSlider;
	public UILabel mHeadHpLabel;

	public GameObject bloodEffGo;

	public void ShowBloodEff() {
		bloodEffGo.SetActive(true);
	}
	public void CloseBloodEff() {
		bloodEffGo.SetActive(false);
	}

	public void UpdataHeadControl()
	{
        if(GamePlayer.SharedInstance == null)
        {
            return;
        }

		int tempCurrentBlood = GamePlayer.SharedInstance.PlayerCurrentBlood;
		int tempMaxBlood = GamePlayer.SharedInstance.mPlayerMaxBlood;

		mHeadHpLabel.text = ""+tempCurrentBlood +"/"+tempMaxBlood;
		// The float casts avoid integer division. For example, 30 of 120 gives a fill of 0.25,
		// where integer division would give 0.
		mHeadHpSlider.fillAmount = (float)tempCurrentBlood / (float)tempMaxBlood;
	}

	public void UpdataCharacterHead ()
	{
		
	}
}
