/*
 * Tracks the player's shots and, in Survival, the clock. Outside Survival, SetShotsRemaining sets
 * the shot budget and Shot spends it. In Puzzle, running out ends the game once every fired
 * paintball has stuck. In other modes, running out refills the budget and pushes the rows down. In
 * Survival, Activate starts a coroutine that shows the elapsed time and a countdown to the next
 * row drop. StopTimer sets pauseStep, which a timer powerup uses to hold that countdown.
 */
using System.Collections;
using UnityEngine;

public class ShotCounter : MonoBehaviour {
	private const string FORMAT = "{0:00}";	// this format is used to append a zero if a number is 0-9

	public static ShotCounter instance;

	/// <summary>
	/// Counted only when Shot runs outside Survival; WaitForShotsToMatch compares it with the
	/// paintballs stuck so far.
	/// </summary>
	public int paintballsShot;
	
	public GameObject survivalTimerContainer;
	public UILabel minutesLabel;
	public UILabel secondsLabel;
	public UILabel millisecondsLabel;
	public GameObject toRowSprite;
	public UILabel secondsToRowLabel;
	public UILabel semicolonToRowLabel;
	public UILabel millisecondsToRowLabel;
	public float survivalTime;

	int shotsRemaining;
	int resetShotsRemaining;
	UILabel label;

	/// <summary>
	/// Set by StopTimer and cleared by EnableStep; while true, SurvivalStep stays in its inner loop
	/// and the row countdown is held.
	/// </summary>
	public bool pauseStep;
	float startTime;
	/// <summary>
	/// Seconds between row drops in Survival; each LowerAddRowInterval call subtracts 5.
	/// </summary>
	float addRowTime = 30;
	float rowTime;
	float shownTime;
	/// <summary>
	/// Survival thresholds in seconds, walked in order by achievementIndex, at most one per frame.
	/// </summary>
	int[] survivalAchievements = new int[7]{ 60, 300, 600, 1200, 1800, 2700, 3600 };
	int achievementIndex;

	/// <summary>
	/// Starts true when no best time is stored, so no best-time message is shown in that run.
	/// </summary>
	bool beatBestTime;
	float bestTime;


	/// <summary>
	/// The last values written to each label, kept so a label is only rewritten when its number
	/// changes.
	/// </summary>
	int secondsRow;
	int millisecondsRow;

	int minutesTotal;
	int secondsTotal;
	int millisecondsTotal;

	Color fromColor;

	bool playedVoiceOver = false;

	void Awake() {
		instance = this;
		label = GetComponent <UILabel>();
		if (GameInfo.instance.gameType == GameType.Survival) {
			label.text = string.Empty;
			survivalTimerContainer.SetActive(true);
			toRowSprite.SetActive(true);
			secondsToRowLabel.gameObject.SetActive(true);
			semicolonToRowLabel.gameObject.SetActive(true);
			millisecondsToRowLabel.gameObject.SetActive(true);

			// gameType is Survival here, so this reads the Survival high score; GetFloat gives 0
			// when the key is absent.
			bestTime = PlayerPrefs.GetFloat("High Score " + GameInfo.instance.gameType.ToString());

			if (Mathf.Approximately(bestTime, 0)) {
				beatBestTime = true;
			}
		}
	}

	public void Activate () {
		startTime = Time.time;
		StartCoroutine (SurvivalStep());
	}

	/// <summary>
	/// Puzzle bonus example: 20 shots with ShotSmall gives shotsRemaining 30 and the label "20 +
	/// 10". The colour tiers are 5 or less red, 10 or less yellow, otherwise white, and apply only
	/// in Puzzle.
	/// </summary>
	public void SetShotsRemaining ( int remaining) {
		label = GetComponent <UILabel>();

		if (GameInfo.instance.gameType == GameType.Puzzle) {
			if (PowerupManager.instance.HasPowerup(PowerupType.ShotSmall)) {
				remaining += 10;
			} else if (PowerupManager.instance.HasPowerup(PowerupType.ShotLarge)) {
				remaining += 25;
			}
		}

		// Keeps the full count, bonus included, so non-Puzzle modes can refill to it.
		resetShotsRemaining = remaining;
		shotsRemaining = resetShotsRemaining;

		if (GameInfo.instance.gameType == GameType.Puzzle) {
			if (PowerupManager.instance.HasPowerup(PowerupType.ShotSmall)) {
				label.text = (shotsRemaining - 10) + " + 10";
			} else if (PowerupManager.instance.HasPowerup(PowerupType.ShotLarge)) {
				label.text = (shotsRemaining - 25) + " + 25";
			} else {
				label.text = shotsRemaining.ToString();
			}
		} else {
			label.text = shotsRemaining.ToString();
		}

		if (GameInfo.instance.gameType == GameType.Puzzle) {
			if (shotsRemaining <= 5) {
				RedText();
			} else if (shotsRemaining <= 10) {
				YellowText();
			} else {
				WhiteText();
			}
		}
	}

	public int GetShotsRemaining () {
		return shotsRemaining;
	}

	public void Shot () {
		// Survival has no shot limit.
		if (GameInfo.instance.gameType == GameType.Survival) return;

		paintballsShot++;

		shotsRemaining--;

		// Puzzle waits 1.5 s before LoseShots so paintballs still in flight can land. Other modes
		// refill and drop a row, and open the next-row tutorial while its flag is still 0.
		if (shotsRemaining <= 0) {
			if (GameInfo.instance.gameType != GameType.Puzzle) {
				shotsRemaining = resetShotsRemaining;
				PaintballManager.instance.MoveDown();
				if (PlayerPrefs.GetInt("Tutorial ClassicNextRow") == 0) {
					TutorialManager.instance.StartNextTutorial();
				}
			} else {
				Invoke ("LoseShots", 1.5f);
			}
		}

		CheckForDanger();

		// The split label holds until the count reaches the bonus size. Example with ShotSmall: 11
		// shows "1 + 10", and 10 shows "10", which also plays the bonus voice line, once per
		// counter.
		if (GameInfo.instance.gameType == GameType.Puzzle) {
			if (shotsRemaining > 10 && PowerupManager.instance.HasPowerup(PowerupType.ShotSmall)) {
				label.text = (shotsRemaining - 10) + " + 10";
			} else if (shotsRemaining > 25 && PowerupManager.instance.HasPowerup(PowerupType.ShotLarge)) {
				label.text = (shotsRemaining - 25) + " + 25";
			} else {
				if (!playedVoiceOver && (PowerupManager.instance.HasPowerup(PowerupType.ShotSmall) || PowerupManager.instance.HasPowerup(PowerupType.ShotLarge))) {
					SoundManager.PlaySFX("Bonus Shots Activated Female");
					playedVoiceOver = true;
				}
				label.text = shotsRemaining.ToString();
			}
			// Each shot lowers the count by one, so only the exact crossings at 5 and 10 need a
			// colour change.
			if (shotsRemaining == 5) {
				RedText();
			} else if (shotsRemaining == 10) {
				YellowText();
			}
		} else {
			label.text = shotsRemaining.ToString();
		}
	}

	/// <summary>
	/// Fires at exactly 10 shots in Puzzle. The first time ever, it stores the flag and opens the
	/// danger menu after 0.5 s; later times show only the danger label.
	/// </summary>
	void CheckForDanger () {
		if (GameInfo.instance.gameType != GameType.Puzzle) return;

		if (shotsRemaining == 10) {
			if (PlayerPrefs.GetInt("Danger Puzzle") == 0) {
				PlayerPrefs.SetInt("Danger Puzzle", 1);
				Invoke ("ShowDangerPuzzle", 0.5f);
			} else {
				CongratulatoryTextManager.instance.ShowDangerLabel();
			}
		}
	}

	void ShowDangerPuzzle () {
		InGameMenuManager.instance.OpenDangerPuzzle();
	}

	/// <summary>
	/// fromColor holds the current colour, so the 0.5 s tween blends from it to the target.
	/// </summary>
	void WhiteText () {
		fromColor = label.color;
		LeanTween.value(gameObject, SetWhiteColor, 0, 1, 0.5f);
	}

	void YellowText () {
		fromColor = label.color;
		LeanTween.value(gameObject, SetYellowColor, 0, 1, 0.5f);
	}

	void RedText () {
		fromColor = label.color;
		LeanTween.value(gameObject, SetRedColor, 0, 1, 0.5f);
	}

	void SetWhiteColor (float val) {
		label.color = Color.Lerp(fromColor, Color.white, val);
	}

	void SetYellowColor (float val) {
		label.color = Color.Lerp(fromColor, Color.yellow, val);
	}

	void SetRedColor (float val) {
		label.color = Color.Lerp(fromColor, Color.red, val);
	}

	void LoseShots () {
		StartCoroutine(WaitForShotsToMatch());
	}

	/// <summary>
	/// Waits until as many paintballs have stuck as were shot, then 40 more frames, before ending
	/// the game.
	/// </summary>
	IEnumerator WaitForShotsToMatch () {
		while (PaintballManager.instance.paintballsStuck < paintballsShot) {
			yield return null;
		}

		for (int i = 0; i < 40; i++) {
			yield return null;
		}

		GameManager.instance.GameOver(true);
	}

	public void LowerAddRowInterval () {
		addRowTime -= 5;
	}

	/// <summary>
	/// Example: with addRowTime 30 and 12.345 s passed, rowTime is 17.655. The label then shows
	/// seconds "17" and hundredths "65". Once passed time exceeds addRowTime, the rows drop and the
	/// countdown restarts.
	/// </summary>
	IEnumerator SurvivalStep () {
		float lastTime = Time.time;
		while (true) {
			float passedTime = Time.time - lastTime;
			if (passedTime > addRowTime) {
				rowTime = addRowTime;
				PaintballManager.instance.MoveDown();
				lastTime = Time.time;
			} else {
				rowTime = addRowTime - passedTime;
			}

			int seconds = (int) rowTime;
			int milliseconds = (int) ((rowTime - seconds) * 100);

			if (secondsRow != seconds) {
				if (seconds < 10) {
					secondsToRowLabel.text = "0" + seconds.ToString();
				} else {
					secondsToRowLabel.text = seconds.ToString();
				}
				secondsRow = seconds;
			}

			if (millisecondsRow != milliseconds) {
				if (milliseconds < 10) {
					millisecondsToRowLabel.text = "0" + milliseconds.ToString();
				} else {
					millisecondsToRowLabel.text = milliseconds.ToString();
				}
				millisecondsRow = milliseconds;
			}

			// Blocks while the game is not Playing. While pauseStep is set, it repeats here,
			// updating only the elapsed-time labels.
			do {
				while (GameManager.instance.gameState != GameState.Playing) {
					yield return null;
				}

				shownTime = Time.time - startTime;

				CheckForAchievements(shownTime);

				if (!beatBestTime && shownTime > bestTime) {
					beatBestTime = true;
					CongratulatoryTextManager.instance.ShowBestTimeText();
				}

				survivalTime = shownTime;

				// Example: shownTime 125.37 gives 125 whole seconds, so minutes is 2, seconds is 5
				// and hundredths is (125.37 - 5 - 120) * 100, which is 37.
				seconds = (int) shownTime;

				int minutes = seconds / 60;
				seconds = seconds % 60;
				milliseconds = (int) ((shownTime - seconds - (minutes * 60)) * 100);


				if (minutesTotal != minutes) {
					string minuteStr;

					if (minutes <= 0) {
						minuteStr = string.Format(FORMAT, 0);
					} else {
						minuteStr = string.Format(FORMAT, minutes);
					}

					minutesLabel.text = minuteStr;

					minutesTotal = minutes;
				}

				if (secondsTotal != seconds) {
					secondsLabel.text = string.Format(FORMAT, seconds);

					secondsTotal = seconds;
				}

				if (millisecondsTotal != milliseconds) {
					millisecondsLabel.text = string.Format(FORMAT, milliseconds);

					millisecondsTotal = milliseconds;
				}

				// Holding lastTime at the current time means the row countdown restarts from the
				// full interval once the pause ends.
				if (pauseStep) {
					lastTime = Time.time;	// for powerup
				}

				yield return null;
			} while (pauseStep);
		}
	}

	/// <summary>
	/// Example: at shownTime 61 with index 0, 60 / 60 gives 1, which unlocks the one-minute ID.
	/// </summary>
	void CheckForAchievements (float shownTime) {
		if (achievementIndex < survivalAchievements.Length && shownTime > survivalAchievements[achievementIndex]) {
			int minutes = survivalAchievements[achievementIndex] / 60;
			GooglePlayManager.instance.UnlockAchievementById(GetAchievementID(minutes));
			achievementIndex++;
		}
	}

    /// <summary>
    /// Minute values with no matching ID give an empty string.
    /// </summary>
    string GetAchievementID (int minutes) {
        string s = string.Empty;
        if (minutes == 1 ) {
          s = "ACHIEVEMENT_ID_SURVIVE_1_MINUTE";
        } else if (minutes == 5 ) {
          s = "ACHIEVEMENT_ID_SURVIVE_5_MINUTES";
        } else if (minutes == 10 ) {
          s = "ACHIEVEMENT_ID_SURVIVE_10_MINUTES";
        } else if (minutes == 20 ) {
          s = "ACHIEVEMENT_ID_SURVIVE_20_MINUTES";
        } else if (minutes == 30 ) {
          s = "ACHIEVEMENT_ID_SURVIVE_30_MINUTES";
        } else if (minutes == 45 ) {
          s = "ACHIEVEMENT_ID_SURVIVE_45_MINUTES";
        } else if (minutes == 60 ) {
          s = "ACHIEVEMENT_ID_SURVIVE_AN_HOUR";
        }

        return s;
    }

	public float GetShownTime () {
		return shownTime;
	}

	/// <summary>
	/// "Timer Small" holds for 15 s and "Timer Large" for 30 s. Any other name sets pauseStep with
	/// no EnableStep scheduled.
	/// </summary>
	public void StopTimer (GameObject obj) {
		pauseStep = true;

		if (obj.name == "Timer Small") {
			Invoke ("EnableStep", 15f);
		} else if ( obj.name == "Timer Large") {
			Invoke ("EnableStep", 30f);
		}
	}

	void EnableStep () {
		pauseStep = false;
	}
}
