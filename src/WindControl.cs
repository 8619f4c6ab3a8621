/*
 * Fades a wind-line material in while the player moves faster than AppearSpeed and out otherwise,
 * with a flicker on the alpha.
 */
using UnityEngine;

public class WindControl : MonoBehaviour {
	public float AppearSpeed = 200f;
	private float rdmValue = 1.0f;

	Material mat;
	Color materialColor;
	float matAlphaValue;

	GamePlayer gamePlayer { get { return GamePlayer.SharedInstance; } }

	void Start () {
		animation.Play ("WindLine_Main");

		mat = renderer.material;
		materialColor = mat.GetColor ("_Color");
	}

	void Update () {
		// The two absolute sines sum to 0..2, times 0.7 gives 0..1.4, and the result is floored at
		// 0.5.
		rdmValue = Mathf.Max (0.5f, (Mathf.Abs (Mathf.Sin (Time.time * 1.69f)) + Mathf.Abs (Mathf.Sin (Time.time * 3f))) * 0.7f);

		float speedValue = gamePlayer.PlayerMagnitude;
		if (speedValue > AppearSpeed)
		{
			// Alpha moves one unit per second, so a full fade takes one second.
			matAlphaValue = Mathf.Clamp01 (matAlphaValue + Time.deltaTime);
		}
		else
		{
			matAlphaValue = Mathf.Clamp01 (matAlphaValue - Time.deltaTime);
		}

		materialColor.a = matAlphaValue * rdmValue;

		mat.SetColor ("_Color", materialColor);
	}
}
