using UnityEngine;

/// <summary>
/// The outline that runs down while a power-up lasts, on scaled time so it stops with the game.
/// </summary>
public class CircleTimer : MonoBehaviour {
	public bool isAnimating;

	UISprite sprite;
	int tweenID;

	/// <summary>
	/// The score booster's 20 s, as in ScoreManager.MultiplierPowerup.
	/// </summary>
	public void StartTimerClassic () {
		StartTimer(20f);
	}

	/// <summary>
	/// 15 s for "Timer Small" and 30 s for "Timer Large", as ShotCounter.StopTimer reads them.
	/// </summary>
	public void StartTimerSurvival (GameObject button) {
		if (button.name == "Timer Small") {
			StartTimer(15f);
		} else if (button.name == "Timer Large") {
			StartTimer(30f);
		}
	}

	void StartTimer (float time) {
		sprite = GetComponent<UISprite>();
		isAnimating = true;
		LeanTween.cancel(gameObject, tweenID);
		tweenID = LeanTween.value(gameObject, SetFill, 1f, 0f, time).setOnComplete(FinishTimer).id;
	}

	void SetFill (float val) {
		sprite.fillAmount = val;
	}

	void FinishTimer () {
		isAnimating = false;
	}
}
