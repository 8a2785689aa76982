/*
 * Runs tutorials as ordered series of FadingMenu panels, one series per game mode, in-game event
 * or menu screen. A Start method picks a series and opens its first panel. ProgressTutorial waits
 * out the panel's remaining minimum time, then Progress closes it and opens the next. After the
 * last panel, Progress stores that series' PlayerPrefs flag and, in the InGame scene, starts or
 * resumes the game. progressing blocks overlapping advances, and storedProgressing queues one
 * request made meanwhile.
 */
using System;
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	[Serializable]
	public class FadingMenu {
		public UIWidget container;
		public float minTime;
		public FlashUI flash;
		float openedTime;

		public float GetRemainingTime () {
			// Example: minTime 3, opened 1 s ago, gives 2; after 3 s or more it gives 0, never
			// negative.
			return Mathf.Clamp( minTime - (Time.time - openedTime), 0, float.PositiveInfinity);
		}

		public void Open () {
			openedTime = Time.time;
			if (container != null) {
				container.gameObject.SetActive(true);
				SetAlpha(0);
				LeanTween.value(container.gameObject, SetAlpha, 0, 1, 0.8f);
			} else {
				// A panel without a container is skipped at once through ForceProgress.
				TutorialManager.instance.ForceProgress();
			}

			if (flash != null) {
				flash.StartFlashing();
			}
		}

		public void Close () {
			if (container != null) {
				LeanTween.value(container.gameObject, SetAlpha, 1, 0, 0.8f).setOnComplete(Disable);
			}

			if (flash != null) {
				flash.StopFlashing();
			}
		}

		void Disable () {
			container.gameObject.SetActive(false);
		}

		void SetAlpha (float val) {
			container.alpha = val;
		}
	}

	public static TutorialManager instance;

	public FadingMenu[] puzzle;
	public FadingMenu[] classic;
	public FadingMenu[] classicNextRow;
	public FadingMenu[] classicBoost;
	public FadingMenu[] survival;
	public FadingMenu[] survivalNextLevel;
	public FadingMenu[] survivalBoost;

	public FadingMenu[] mainMenu;
	public FadingMenu[] mainMenuPuzzle;
	public FadingMenu[] mainMenuClassic;
	public FadingMenu[] mainMenuSurvival;

	public bool tutorialInProgress;

	FadingMenu[] currentTutorial;
	int tutorialIndex;
	bool progressing;
	bool storedProgressing;

	void Awake () {
		instance = this;
	}

	public int GetIndex () {
		return tutorialIndex;
	}

	public void StartTutorial () {
		GameType gameType = GameInfo.instance.gameType;

		if (gameType == GameType.Puzzle) {
			currentTutorial = puzzle;
		} else if (gameType == GameType.Classic) {
			currentTutorial = classic;
		} else if (gameType == GameType.Survival) {
			currentTutorial = survival;
		}
		tutorialIndex = 0;
		currentTutorial[tutorialIndex].Open();
	}

	public void StartNextTutorial () {
		// Puzzle has no series here, so a Puzzle call reopens whatever series was last set.
		GameManager.instance.TutorialStarted();
		GameType gameType = GameInfo.instance.gameType;

		if (gameType == GameType.Classic) {
			currentTutorial = classicNextRow;
		} else if (gameType == GameType.Survival) {
			currentTutorial = survivalNextLevel;
		}
		tutorialIndex = 0;
		currentTutorial[tutorialIndex].Open();
	}

	public void StartBoostTutorial () {
		GameManager.instance.TutorialStarted();
		GameType gameType = GameInfo.instance.gameType;

		if (gameType == GameType.Classic) {
			currentTutorial = classicBoost;
		} else if (gameType == GameType.Survival) {
			currentTutorial = survivalBoost;
		}
		tutorialIndex = 0;
		currentTutorial[tutorialIndex].Open();
	}

	public void StartMainMenuTutorial () {
		StartMenuTutorial(mainMenu);
	}

	public void StartMainMenuPuzzleTutorial () {
		StartMenuTutorial(mainMenuPuzzle);
	}

	public void StartMainMenuClassicTutorial () {
		StartMenuTutorial(mainMenuClassic);
	}

	public void StartMainMenuSurvivalTutorial () {
		StartMenuTutorial(mainMenuSurvival);
	}

	/// <summary>
	/// Menus ignore input while tutorialInProgress is set; Progress clears it after the last panel.
	/// </summary>
	void StartMenuTutorial (FadingMenu[] tutorial) {
		tutorialInProgress = true;
		currentTutorial = tutorial;
		tutorialIndex = 0;
		currentTutorial[tutorialIndex].Open();
	}

	public void ProgressTutorial () {
		if (progressing || currentTutorial == null) return;
		progressing = true;
		// The delay is 0 once the panel's minimum time has passed.
		Invoke ("Progress", currentTutorial[tutorialIndex].GetRemainingTime());
	}

	public void ForceProgress () {
		// If an advance is already pending, one more is remembered and run right after it. Further
		// requests before then are dropped, since the flag is a bool.
		if (!progressing)
			ProgressTutorial();
		else 
			storedProgressing = true;
	}

	public void ForcePuzzleComplete () {
		PlayerPrefs.SetInt("Tutorial Puzzle", 1);
	}

	void Progress () {
		currentTutorial[tutorialIndex].Close();
		// Pre-increment moves to the next panel before the bounds check.
		if (++tutorialIndex < currentTutorial.Length) {
			currentTutorial[tutorialIndex].Open();
		} else {
			if (Application.loadedLevelName == "InGame") {
				// Arrays are compared by reference to tell which series just finished.
				if (currentTutorial == puzzle) {
					PlayerPrefs.SetInt("Tutorial Puzzle", 1);
					GameManager.instance.StartGame();
				} else if (currentTutorial == classic) {
					PlayerPrefs.SetInt("Tutorial Classic", 1);
					GameManager.instance.StartGame();
				} else if (currentTutorial == classicNextRow) {
					PlayerPrefs.SetInt("Tutorial ClassicNextRow", 1);
					GameManager.instance.Continue();
				} else if (currentTutorial == classicBoost) {
					PlayerPrefs.SetInt("Tutorial ClassicBoost", 1);
					GameManager.instance.Continue();
				} else if (currentTutorial == survival) {
					PlayerPrefs.SetInt("Tutorial Survival", 1);
					GameManager.instance.StartGame();
				} else if (currentTutorial == survivalNextLevel) {
					PlayerPrefs.SetInt("Tutorial SurvivalNextLevel", 1);
					GameManager.instance.Continue();
				} else if (currentTutorial == survivalBoost) {
					PlayerPrefs.SetInt("Tutorial SurvivalBoost", 1);
					GameManager.instance.Continue();
				}
			} else if (Application.loadedLevelName == "Main Menu") {
				if (currentTutorial == mainMenu) {
					PlayerPrefs.SetInt("Tutorial Main Menu", 1);
				} else if (currentTutorial == mainMenuPuzzle) {
					PlayerPrefs.SetInt("Tutorial Main Menu Puzzle", 1);
				} else if (currentTutorial == mainMenuClassic) {
					PlayerPrefs.SetInt("Tutorial Main Menu Classic", 1);
				} else if (currentTutorial == mainMenuSurvival) {
					PlayerPrefs.SetInt("Tutorial Main Menu Survival", 1);
				}
				// Only menu tutorials set tutorialInProgress, so only this path clears it.
				tutorialInProgress = false;
			}
			// With no series, later ProgressTutorial calls return early until a Start method runs.
			currentTutorial = null;

			PlayerPrefs.Save();
		}
		progressing = false;
		// progressing is cleared first so the queued request is not blocked.
		if (storedProgressing) {
			ProgressTutorial();
			storedProgressing = false;
		}
	}
}
