/*
 * A button that holds the Survival row countdown. Awake marks it unused only when a time powerup
 * is owned. A click during play first shows the boost tutorial if it has not been seen. If unused,
 * a click starts the pause and both circle timers, unlocks an achievement and marks it used. If
 * already used, it prompts a purchase; clicks during a running pause do nothing.
 */
using UnityEngine;

public class TimerPowerup : MonoBehaviour {
	public static TimerPowerup instance;
	public ShotCounter shotCounter;
	public CircleTimer outline;
	public CircleTimer timerOutline;

	bool used = true;

	void Awake () {
		instance = this;
		if (PowerupManager.instance.HasPowerup(PowerupType.TimeSmall) || PowerupManager.instance.HasPowerup(PowerupType.TimeLarge)) {
			used = false;
		}
	}

	void OnClick () {
		if (GameManager.instance.gameState != GameState.Playing) return;
		if (PlayerPrefs.GetInt("Tutorial SurvivalBoost") == 0) {
			TutorialManager.instance.StartBoostTutorial();
			return;
		}
		if (!shotCounter.pauseStep && !used) {
			EarnAchievement();
			SoundManager.PlaySFX(Random.value < 0.5f ? "Hold the Clock Activated Female" : "Hold the Clock Activated Male");
			shotCounter.StopTimer(	gameObject);
			outline.StartTimerSurvival(gameObject);
			timerOutline.StartTimerSurvival(gameObject);
			used = true;
		} else if (!shotCounter.pauseStep && used) {
			InGameMenuManager.instance.PromptBuyTime();
		}
	}

	public void Reset () {
		used = false;
	}

    void EarnAchievement () {
        GooglePlayManager.instance.UnlockAchievementById("ACHIEVEMENT_ID_EARN_2_MINUTES_OF_BONUS");
    }

}
