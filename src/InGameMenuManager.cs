/*
 * Drives the in-game overlay menus: pause and resume, the game-over, continue and win screens, and
 * gem-priced prompts that refill bombs, time, the score multiplier or wall aim. Each menu is a
 * SlidingMenu that slides in to y 0 and leaves downward or upward. A shared dimmer texture fades
 * between alpha 0 and 0.78 behind the menus. Most actions pair a dimmer fade with a GameManager
 * Pause or Play call, and dimmerTweenID holds the one running fade so each new fade cancels the
 * last. A failed purchase goes through a two-second not-enough-gems screen that either resumes
 * play or ends the puzzle.
 */
using UnityEngine;
using System;
using System.Collections;

public class InGameMenuManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake and read by other scripts, such as MultiplierPowerup, that open prompts; it
    /// holds whichever instance woke last.
    /// </summary>
    public static InGameMenuManager instance;

    public UITexture dimmer;

    public ShotCounter shotCounter;

    public SlidingMenu pauseMenu;
    public SlidingMenu gameOverMenu;
    public SlidingMenu gameOverSurvivalMenu;
    public SlidingMenu continuePuzzleMenu;
    public SlidingMenu gameOverPuzzleMenu;
    public SlidingMenu gameWinPuzzleMenu;
    public SlidingMenu gameWinPuzleMenuFinal;
    public SlidingMenu notEnoughGemsMenu;
    public SlidingMenu promptBuyBombs;
    public SlidingMenu promptBuyBombsLarge;
    public SlidingMenu promptBuyTime;
    public SlidingMenu promptBuyTimeLarge;
    public SlidingMenu promptBuyMultiplier;
    public SlidingMenu promptBuyMultiplierLarge;
    public SlidingMenu promptBuyWallAim;
    public SlidingMenu dangerPuzzle;
    public SlidingMenu danger;

    /// <summary>
    /// Clip names passed to SoundManager.PlaySFX; one is picked at random each time, so each array
    /// needs at least one entry or the index lookup fails.
    /// </summary>
    public string[] puzzleContinueVoiceOvers;
    public string[] puzzleFailedVoiceOvers;

    /// <summary>
    /// LeanTween id of the current dimmer fade; cancelling it before starting another keeps two
    /// fades from writing alpha at once.
    /// </summary>
    private int dimmerTweenID;

    private void Awake() {
        instance = this;
    }

    private void OnEnable() {
        // Any interstitial close while this component is enabled is treated as a finished ad and
        // grants a puzzle continue; removing the handler in OnDisable stops calls into a disabled
        // menu.
        AndroidAdMobController.instance.OnInterstitialClosed += RewardedVideoFinished;
    }

    private void OnDisable() {
        AndroidAdMobController.instance.OnInterstitialClosed -= RewardedVideoFinished;
    }

    public void ShowLeaderboardClassic() {
        GooglePlayManager.instance.ShowLeaderBoardById("LEADERBOARD_ID_CLASSIC");
    }

    public void ShowLeaderboardSurvival() {
        GooglePlayManager.instance.ShowLeaderBoardById("LEADERBOARD_ID_SURVIVAL");
    }

    public void Pause() {
        // Ignored unless actively playing, so Escape cannot put the pause menu over another
        // overlay or a finished game.
        if (GameManager.instance.IsPaused() || GameManager.instance.gameState != GameState.Playing) {
            return;
        }

        LeanTween.cancel(gameObject, dimmerTweenID);
        // Fades in over 0.5 s on real time (setUseEstimatedTime) rather than scaled time.
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Pause();
        pauseMenu.Open();
    }

    public void Play() {
        // Returns when the game was paused by something other than the pause menu, such as a buy
        // prompt or danger menu, so Escape does not dismiss those.
        if (!pauseMenu.IsOpen && GameManager.instance.gameState == GameState.Paused) {
            return;
        }

        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.3f).setEase(LeanTweenType.linear).id;

        GameManager.instance.Play();
        pauseMenu.Close();
    }

    private void Update() {
        // On Android, Unity reports the back key as Escape, so it toggles pause too.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (GameManager.instance.IsPaused()) {
                Play();
            } else {
                Pause();
            }
        }
    }

    /// <summary>
    /// Callback that LeanTween.value calls each frame with the tweened value.
    /// </summary>
    private void SetDimmerAlpha(float val) {
        dimmer.alpha = val;
    }

    public void ShowGameOverMenu() {
        // Parameterless overload; it treats the end as a loss, so classic and survival play the
        // failed sound.
        ShowGameOverMenu(false);
    }

    public void ShowGameOverMenu(bool win) {
        // A puzzle win menu already showing blocks a later game-over call from covering it.
        if (GameInfo.instance.gameType == GameType.Puzzle) {
            if (gameWinPuzzleMenu.IsOpen || gameWinPuzleMenuFinal.IsOpen) {
                return;
            }
        }

        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        if (GameInfo.instance.gameType == GameType.Puzzle) {
            // didFreeze false offers a paid continue with a continue voice-over; true goes
            // straight to the failed screen. Puzzle mode returns before the Level Failed sound, so
            // only classic and survival play it.
            if (!GameManager.instance.didFreeze) {
                SoundManager.PlaySFX(puzzleContinueVoiceOvers[UnityEngine.Random.Range(0, puzzleContinueVoiceOvers.Length)]);
                continuePuzzleMenu.Open();
            } else {
                SoundManager.PlaySFX(puzzleFailedVoiceOvers[UnityEngine.Random.Range(0, puzzleFailedVoiceOvers.Length)]);
                gameOverPuzzleMenu.Open();
            }
            return;
        } else if (GameInfo.instance.gameType == GameType.Survival) {
            gameOverSurvivalMenu.Open();
        } else {
            gameOverMenu.Open();
        }

        if (!win) {
            SoundManager.PlaySFX("Level Failed");
        }
    }

    public void ContinuePuzzleForGems() {
        // Costs 30 gems and sets 50 shots. With 29 gems it falls through to the not-enough-gems
        // screen with continuePlaying false, which ends the puzzle after two seconds.
        if (GemManager.instance.GetGems() >= 30) {
            GemManager.instance.RemoveGems(30);

            continuePuzzleMenu.Close();
            shotCounter.SetShotsRemaining(50);

            GameManager.instance.Continue();

            LeanTween.cancel(gameObject, dimmerTweenID);
            dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;
        } else {
            ShowNotEnoughGems(false);
        }
    }

    public void ContinuePuzzleForAd() {
        // Changes no state here; the continue is granted in RewardedVideoFinished when the ad's
        // close event fires.
        AndroidAdMobController.instance.StartInterstitialAd();
    }

    public void RewardedVideoFinished() {
        continuePuzzleMenu.Close();
        // The ad continue gives 25 shots, half the 50 that the gem continue gives.
        shotCounter.SetShotsRemaining(25);

        GameManager.instance.Continue();

        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;
    }

    /// <summary>
    /// continuePlaying is true from the buy prompts, which resume after the wait, and false from
    /// the puzzle continue, which ends in game over after the wait.
    /// </summary>
    public void ShowNotEnoughGems(bool continuePlaying) {
        if (continuePuzzleMenu.IsOpen) {
            // CloseUp slides the continue offer out upward while the gems menu slides in.
            continuePuzzleMenu.CloseUp();
        }

        notEnoughGemsMenu.Open();
        StartCoroutine(NotEnoughGemsWaitRealSeconds(2f, continuePlaying));
    }

    /// <summary>
    /// Counts realtimeSinceStartup instead of using WaitForSeconds, which runs on scaled time, so
    /// the wait ends even when the time scale is zero.
    /// </summary>
    private IEnumerator NotEnoughGemsWaitRealSeconds(float waitTime, bool continuePlaying) {
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < waitTime) {
            yield return null;
        }

        if (continuePlaying) {
            ContinuePlaying();
        } else {
            ShowPuzzleGameOverMenu();
        }
    }

    private void ContinuePlaying() {
        // Undoes the dimmer and pause left by the buy prompt that led here.
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Play();

        notEnoughGemsMenu.CloseUp();
    }

    /// <summary>
    /// Reached from the continue offer or from the gems timeout, so it closes whichever of those is
    /// still open before showing failure.
    /// </summary>
    public void ShowPuzzleGameOverMenu() {
        if (continuePuzzleMenu.IsOpen) {
            continuePuzzleMenu.CloseUp();
        }

        if (notEnoughGemsMenu.IsOpen) {
            notEnoughGemsMenu.CloseUp();
        }

        SoundManager.PlaySFX(puzzleFailedVoiceOvers[UnityEngine.Random.Range(0, puzzleFailedVoiceOvers.Length)]);
        gameOverPuzzleMenu.Open();
    }

    public void ShowWinMenu() {
        // Fades the dimmer in without pausing the game.
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        // Called by method name, so renaming ShowWin breaks this without a compile error; the 0.5
        // s delay matches the dimmer fade.
        Invoke("ShowWin", 0.5f);
    }

    private void ShowWin() {
        SoundManager.PlaySFX("Level Cleared");

        // Level 100 gets the final win menu; NextLevelPuzzle hides its object at that level as
        // well.
        if (GameInfo.instance.puzzleLevel == 100) {
            gameWinPuzleMenuFinal.Open();
        } else {
            gameWinPuzzleMenu.Open();
        }
    }

    public void Retry() {
        // Differs from MainMenu only by passing true.
        SceneManager.instance.TransitionToScene("Main Menu", true);
    }

    public void MainMenu() {
        SceneManager.instance.TransitionToScene("Main Menu");
    }

    public void NextLevel() {
        // Incremented before the reload so the scene starts at the next puzzle level.
        GameInfo.instance.puzzleLevel++;
        Retry();
    }

    public void PromptBuyBombs() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Pause();

        // The large offer is shown when the large bomb powerup is owned; BuyBombs and NoBombs
        // repeat this test to act on the same menu.
        if (PowerupManager.instance.HasPowerup(PowerupType.BombLarge)) {
            promptBuyBombsLarge.Open();
        } else {
            promptBuyBombs.Open();
        }
    }

    public void BuyBombs() {
        // An owner of the large powerup pays 50 gems for 12 bombs; otherwise the price is 30 gems
        // for 5. For example, 45 gems with the large powerup fails: the prompt slides up and the
        // gems screen resumes play after two seconds.
        if (PowerupManager.instance.HasPowerup(PowerupType.BombLarge)) {
            if (GemManager.instance.GetGems() >= 50) {
                GemManager.instance.RemoveGems(50);

                BombManager.instance.AddBombs(12);

                LeanTween.cancel(gameObject, dimmerTweenID);
                dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

                GameManager.instance.Play();
                promptBuyBombsLarge.Close();
            } else {
                promptBuyBombsLarge.CloseUp();
                ShowNotEnoughGems(true);
            }
        } else {
            if (GemManager.instance.GetGems() >= 30) {
                GemManager.instance.RemoveGems(30);

                BombManager.instance.AddBombs(5);

                LeanTween.cancel(gameObject, dimmerTweenID);
                dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

                GameManager.instance.Play();
                promptBuyBombs.Close();
            } else {
                promptBuyBombs.CloseUp();
                ShowNotEnoughGems(true);
            }
        }
    }

    public void NoBombs() {
        // Declines the offer. The HasPowerup test must match PromptBuyBombs so the menu that was
        // opened is the one closed.
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Play();

        if (PowerupManager.instance.HasPowerup(PowerupType.BombLarge)) {
            promptBuyBombsLarge.Close();
        } else {
            promptBuyBombs.Close();
        }
    }

    public void PromptBuyTime() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Pause();

        if (PowerupManager.instance.HasPowerup(PowerupType.TimeLarge)) {
            promptBuyTimeLarge.Open();
        } else {
            promptBuyTime.Open();
        }
    }

    public void BuyTime() {
        // 50 gems when TimeLarge is owned and 30 otherwise; the same test picks the menu so price
        // and prompt agree.
        int gemPrice = PowerupManager.instance.HasPowerup(PowerupType.TimeLarge) ? 50 : 30;
        SlidingMenu menu = PowerupManager.instance.HasPowerup(PowerupType.TimeLarge) ? promptBuyTimeLarge : promptBuyTime;

        if (GemManager.instance.GetGems() >= gemPrice) {
            GemManager.instance.RemoveGems(gemPrice);

            // The gems pay for resetting the timer powerup, and play resumes only after payment.
            TimerPowerup.instance.Reset();

            LeanTween.cancel(gameObject, dimmerTweenID);
            dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

            GameManager.instance.Play();
            menu.Close();
        } else {
            menu.CloseUp();
            ShowNotEnoughGems(true);
        }
    }

    public void NoTime() {
        // Declines the time offer, closing the variant that PromptBuyTime chose by the same
        // TimeLarge test.
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Play();

        if (PowerupManager.instance.HasPowerup(PowerupType.TimeLarge)) {
            promptBuyTimeLarge.Close();
        } else {
            promptBuyTime.Close();
        }
    }

    public void PromptBuyMultiplier() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Pause();

        if (PowerupManager.instance.HasPowerup(PowerupType.ScoreLarge)) {
            promptBuyMultiplierLarge.Open();
        } else {
            promptBuyMultiplier.Open();
        }
    }

    public void BuyMultiplier() {
        // Same pricing as BuyTime but keyed on ScoreLarge; Reset clears MultiplierPowerup's used
        // flag so its button can fire again.
        int gemPrice = PowerupManager.instance.HasPowerup(PowerupType.ScoreLarge) ? 50 : 30;
        SlidingMenu menu = PowerupManager.instance.HasPowerup(PowerupType.ScoreLarge) ? promptBuyMultiplierLarge : promptBuyMultiplier;

        if (GemManager.instance.GetGems() >= gemPrice) {
            GemManager.instance.RemoveGems(gemPrice);

            MultiplierPowerup.instance.Reset();

            LeanTween.cancel(gameObject, dimmerTweenID);
            dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

            GameManager.instance.Play();
            menu.Close();
        } else {
            menu.CloseUp();
            ShowNotEnoughGems(true);
        }
    }

    public void NoMultiplier() {
        // Declines the multiplier offer and closes the variant chosen by the same ScoreLarge test.
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Play();

        if (PowerupManager.instance.HasPowerup(PowerupType.ScoreLarge)) {
            promptBuyMultiplierLarge.Close();
        } else {
            promptBuyMultiplier.Close();
        }
    }

    public void PromptBuyWallAim() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Pause();

        promptBuyWallAim.Open();
    }

    public void BuyWallAim() {
        // Wall aim has one fixed price and one prompt, unlike the other offers.
        int gemPrice = 30;
        SlidingMenu menu = promptBuyWallAim;

        if (GemManager.instance.GetGems() >= gemPrice) {
            GemManager.instance.RemoveGems(gemPrice);

            WallAimPowerup.instance.Use();

            LeanTween.cancel(gameObject, dimmerTweenID);
            dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

            GameManager.instance.Play();
            menu.Close();
        } else {
            menu.CloseUp();
            ShowNotEnoughGems(true);
        }
    }

    public void NoWallAim() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Play();

        promptBuyWallAim.Close();
    }

    public void OpenDangerPuzzle() {
        // Danger menus pause through GameManager.Pause and are closed only by their matching Close
        // method.
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Pause();
        dangerPuzzle.Open();
    }

    public void CloseDangerPuzzle() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Play();
        dangerPuzzle.Close();
    }

    public void OpenDanger() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0f, 0.78f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Pause();
        danger.Open();
    }

    public void CloseDanger() {
        LeanTween.cancel(gameObject, dimmerTweenID);
        dimmerTweenID = LeanTween.value(gameObject, SetDimmerAlpha, 0.78f, 0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setUseEstimatedTime(true).id;

        GameManager.instance.Play();
        danger.Close();
    }

    /// <summary>
    /// Serializable so each menu's container can be assigned in the Unity inspector on the owning
    /// component. isOpen changes when a slide starts, not when it ends.
    /// </summary>
    [Serializable]
    public class SlidingMenu {
        public GameObject container;

        private bool isOpen = false;

        private float startingHeight = 0f;

        private int tweenID;

        public bool IsOpen {
            get {
                return isOpen;
            }
        }

        public void Open() {
            // Records where the container rests before opening, and Disable returns it there after
            // a close. For example, resting at y 800, it slides to 0; after Close reaches -1200 it
            // snaps back to 800 and is hidden.
            startingHeight = container.transform.localPosition.y;

            // Cancelling first stops an in-flight close from finishing and hiding the container
            // that was just reopened.
            LeanTween.cancel(container, tweenID);
            container.SetActive(true);
            tweenID = LeanTween.moveLocalY(container, 0f, 0.5f).setEase(LeanTweenType.easeOutQuint).setUseEstimatedTime(true).id;

            isOpen = true;
        }

        public void Close() {
            LeanTween.cancel(container, tweenID);
            // Close slides down to -1200 and CloseUp slides up to 1200; both hide the container
            // when the slide completes.
            tweenID = LeanTween.moveLocalY(container, -1200f, 0.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(Disable).setUseEstimatedTime(true).id;

            isOpen = false;
        }

        public void CloseUp() {
            LeanTween.cancel(container, tweenID);
            tweenID = LeanTween.moveLocalY(container, 1200f, 0.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(Disable).setUseEstimatedTime(true).id;

            isOpen = false;
        }

        private void ResetHeight() {
            container.transform.localPosition = new Vector3(0f, startingHeight, 0f);
        }

        /// <summary>
        /// Runs when a slide-out completes; resetting the height first means the next Open starts
        /// from the resting position.
        /// </summary>
        private void Disable() {
            ResetHeight();
            container.SetActive(false);
        }
    }
}
