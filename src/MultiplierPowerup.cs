/*
 * A tap activates the score multiplier once per purchase or owned boost. A later tap, or a tap
 * while the timer animates, opens the buy prompt instead.
 */
using UnityEngine;

public class MultiplierPowerup : MonoBehaviour {

    public static MultiplierPowerup instance;

    public ScoreManager scoreManager;
    public CircleTimer outline;

    /// <summary>
    /// Starts used, so without an owned score powerup the first tap opens the buy prompt.
    /// </summary>
    private bool used = true;

    private void Awake() {
        instance = this;

        if (PowerupManager.instance.HasPowerup(PowerupType.ScoreSmall) || PowerupManager.instance.HasPowerup(PowerupType.ScoreLarge)) {
            used = false;
        }
    }

    private void OnClick() {
        if (GameManager.instance.gameState != GameState.Playing) {
            return;
        }

        // Until the boost tutorial preference is set, taps start the tutorial instead.
        if (PlayerPrefs.GetInt("Tutorial ClassicBoost") == 0) {
            Debug.Log("Tutorial");
            TutorialManager.instance.StartBoostTutorial();
            return;
        }

        if (!outline.isAnimating && !used) {
            EarnAchievement();
            SoundManager.PlaySFX("Score Booster Activated " + (Random.value < 0.5f ? "Female" : "Male"));
            scoreManager.ActivateMultiplier(gameObject);
            outline.StartTimerClassic();
            used = true;
        } else {
            InGameMenuManager.instance.PromptBuyMultiplier();
        }
    }

    public void Reset() {
        used = false;
    }

	private void EarnAchievement () {
		GooglePlayManager.instance.UnlockAchievementById ("ACHIEVEMENT_ID_SCORE_BOOSTER");
    }
}
