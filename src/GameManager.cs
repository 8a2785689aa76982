/*
 * Runs one game session for the Classic, Survival and Puzzle modes, driving the state machine in
 * gameState from the intro through play to a win or game over. Awake shows the powerup widgets for
 * the mode, StartGameIntro slides the board into view and then calls StartGame, which begins
 * either the tutorial or play. GameOver records bests in PlayerPrefs, submits leaderboard scores
 * and picks a voice-over. WaitForFreezingToFinish then waits until one second passes with no
 * UpdateLastFreezeTime call before showing the game over menu. WinPuzzle stores the level result,
 * unlocks milestone achievements and shows the win menu after 30 frames.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GameManager : MonoBehaviour {
    public static GameManager instance;
    public ShotCounter shotCounter;
    public GameState gameState;

    public GameObject gameBoard;
    /// <summary>
    /// Set when GameOver freezes the paintballs; Puzzle runs that end out of shots leave it
    /// unchanged.
    /// </summary>
    public bool didFreeze;

    public bool testing;

    public GameObject powerupWallAim;

    public GameObject powerupScoreSmall;
    public GameObject powerupScoreLarge;
    public GameObject powerupTimerSmall;
    public GameObject powerupTimerLarge;

    public GameObject powerupCircleTimer;
    public GameObject countdownCircleTimer;
    public GameObject powerupCircleTimerSmall;

    public int star1Score;
    public int star2Score;
    public int star3Score;

    public int numPlayerShots;

    public UITexture classicBackground;

    public UITexture survivalBackground;

    public string[] puzzleWinVoiceOvers;
    public string[] gameOverNoHighScoreVoiceOvers;
    public string[] gameOverHighScoreVoiceOvers;
    public string[] gameOverBestTimeVoiceOvers;
    public string[] classicIntroVoiceOvers;
    public string[] survivalIntroVoiceOvers;


    /// <summary>
    /// Chosen in GameOver and played only once WaitForFreezingToFinish ends, after other sound
    /// effects are stopped.
    /// </summary>
    private string gameOverVoiceOver;


    /// <summary>
    /// Copy of GameOver's newHighscore, passed to the game over menu.
    /// </summary>
    private bool win;

    /// <summary>
    /// Starts at -1 until the first GameOver; each UpdateLastFreezeTime call pushes the end of the
    /// freeze wait back.
    /// </summary>
    private float lastFreezeTime = -1;
    /// <summary>
    /// Lets a running WaitForFreezingToFinish show the menu and voice-over only if no earlier run
    /// has already finished.
    /// </summary>
    private bool freezeFinished = false;

    /// <summary>
    /// Parallel to puzzleAchievementIDs: the ID at each index belongs to the level at the same
    /// index.
    /// </summary>
    private List<int> puzzleAchievementLevels = new List<int> { 1, 10, 25, 50 };
    private List<string> puzzleAchievementIDs = new List<string> { "ACHIEVEMENT_ID_PUZZLE_1", "ACHIEVEMENT_ID_PUZZLE_10", "ACHIEVEMENT_ID_PUZZLE_25", "ACHIEVEMENT_ID_PUZZLE_50" };
    private void Awake()
    {
        instance = this;

        // The testing path starts the game from Awake with a half-second tween, without waiting
        // for StartGameIntro.
        if (testing) {
            LeanTween.moveY(gameBoard, 0, .5f).setEase(LeanTweenType.easeOutSine).setOnComplete(StartGame);
        }

        // Classic and Survival each show the large or the small powerup widget, depending on
        // whether that powerup is owned, together with their timer circles; Puzzle shows only the
        // aiming wall.
        if (GameInfo.instance.gameType == GameType.Classic)
        {
            if (PowerupManager.instance.HasPowerup(PowerupType.ScoreLarge)) {
                powerupScoreLarge.SetActive(true);
                powerupCircleTimer.SetActive(true);
            }
            else {
                powerupScoreSmall.SetActive(true);
                powerupCircleTimer.SetActive(true);
            }
        }
        else if (GameInfo.instance.gameType == GameType.Survival) {
            if (PowerupManager.instance.HasPowerup(PowerupType.TimeLarge)) {
                powerupTimerLarge.SetActive(true);
                powerupCircleTimerSmall.SetActive(true);
                countdownCircleTimer.SetActive(true);
            }
            else
                {
                powerupTimerSmall.SetActive(true);
                powerupCircleTimerSmall.SetActive(true);
                countdownCircleTimer.SetActive(true);
            }
        }
        else if (GameInfo.instance.gameType == GameType.Puzzle)
        {
            powerupWallAim.SetActive(true);
        }

    }
    public float GetLastFreezeTime()
    {
        return lastFreezeTime;
    }
    public bool IsPaused()
    {
        return gameState == GameState.Paused;
    }
    public void Pause()
    {
        gameState = GameState.Paused;
        // Time.timeScale 0 stops Time.deltaTime, so MoveGameBoard and timed effects halt while
        // paused.
        Time.timeScale = 0;
    }
    public void Play()
    {
        gameState = GameState.Playing;
        Time.timeScale = 1;
    }
    public void StartGameIntro()
    {
        gameState = GameState.Intro;
        StartCoroutine(MoveGameBoard());
    }
    private IEnumerator MoveGameBoard()
    {
        float time = 0;
        Transform board = gameBoard.transform;
        Vector3 startingPos = board.position;
        Vector3 targetPos = new Vector3(board.position.x, 0, 0);
        // Scaling time by 2 moves the lerp fraction from 0 to 1 over 0.5 seconds; at 0.25 s the
        // board is halfway there.
        while (time < .5f)
        {
            board.position = Vector3.Lerp(startingPos, targetPos, time * 2);
            time += Time.deltaTime;
            yield return null;
        }
        // The loop can end a frame short of the target, so the position is snapped exactly before
        // play starts.
        board.position = targetPos;
        StartGame();
    }
    public void TutorialStarted()
    {
        gameState = GameState.Tutorial;
    }
    public void StartGame()
    {
        // The tutorial flag for a mode reads 0 until it is set elsewhere, so a mode with no stored
        // flag always opens with its tutorial.
        if (PlayerPrefs.GetInt("Tutorial " + GameInfo.instance.gameType.ToString()) == 0) {
            gameState = GameState.Tutorial;
            StartTutorial();
        }
        else {
            gameState = GameState.Playing;
            if (GameInfo.instance.gameType == GameType.Survival)
            {
                shotCounter.Activate();
                SoundManager.PlaySFX(survivalIntroVoiceOvers[Random.Range(0, survivalIntroVoiceOvers.Length)]);
            }
            else if (GameInfo.instance.gameType == GameType.Classic)
            {
                SoundManager.PlaySFX(classicIntroVoiceOvers[Random.Range(0, classicIntroVoiceOvers.Length)]);
            }
        }
    }
    private void StartTutorial()
    {
        TutorialManager.instance.StartTutorial();
    }
    public void GameOver(bool outOfShots)
    {
        // Guards against repeated triggers, such as several colliders entering GameOver in one
        // run.
        if (gameState == GameState.Losing)
            return;
        gameState = GameState.Losing;

        // Holds the stored best; in Survival it is reused for the best score once the time has
        // been submitted.
        float highscore = PlayerPrefs.GetFloat("High Score " + GameInfo.instance.gameType.ToString());
        bool newHighscore = false;

        if (GameInfo.instance.gameType == GameType.Classic)
        {
            if (ScoreManager.instance.GetScore() > highscore)
            {
                PlayerPrefs.SetFloat("High Score " + GameInfo.instance.gameType.ToString(), ScoreManager.instance.GetScore());
                highscore = ScoreManager.instance.GetScore();
                newHighscore = true;
                classicBackground.mainTexture = (Texture2D)Resources.Load("Classic/Game Over High Score");
                gameOverVoiceOver = gameOverHighScoreVoiceOvers[Random.Range(0, gameOverHighScoreVoiceOvers.Length)];
            }
            else {
                classicBackground.mainTexture = (Texture2D)Resources.Load("Classic/Game Over");
                gameOverVoiceOver = gameOverNoHighScoreVoiceOvers[Random.Range(0, gameOverNoHighScoreVoiceOvers.Length)];
            }

            // Submits the best score on record, which is the current score only if it beat the old
            // one.
            GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_CLASSIC_HIGH_SCORE", (int)highscore);
          

        }
        else if (GameInfo.instance.gameType == GameType.Survival)
        {
            if (shotCounter.survivalTime > highscore)
            {
                PlayerPrefs.SetFloat("High Score " + GameInfo.instance.gameType.ToString(), shotCounter.survivalTime);
                highscore = shotCounter.survivalTime;
                survivalBackground.mainTexture = (Texture2D)Resources.Load("Survival/Game Over Best Time");
                gameOverVoiceOver = gameOverBestTimeVoiceOvers[Random.Range(0, gameOverBestTimeVoiceOvers.Length)];
                newHighscore = true;
            }
            else {
                survivalBackground.mainTexture = (Texture2D)Resources.Load("Survival/Game Over");
            }

            GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_SURVIVAL_TIMER", (long)highscore);

            // Survival keeps a second best, the score, stored as an int. The best-time voice-over
            // keeps priority; the high score line is used only when no best time was set.
            highscore = PlayerPrefs.GetInt("Best Score Survival");
            if (ScoreManager.instance.GetScore() > highscore)
            {
                highscore = ScoreManager.instance.GetScore();
                PlayerPrefs.SetInt("Best Score Survival", (int)highscore);

                if (!newHighscore) {
                    gameOverVoiceOver = gameOverHighScoreVoiceOvers[Random.Range(0, gameOverHighScoreVoiceOvers.Length)];
                }

                newHighscore = true;
            }

            // Example: if both the time and the score are new bests, the best-time line plays; if
            // neither is, a no-high-score line plays.
            if (!newHighscore)
            {
                gameOverVoiceOver = gameOverNoHighScoreVoiceOvers[Random.Range(0, gameOverNoHighScoreVoiceOvers.Length)];
            }

            GooglePlayManager.instance.SubmitScoreById("LEADERBOARD_ID_SURVIVAL_HIGH_SCORE", (int) highscore);
        }
       
        if (newHighscore) {
            SoundManager.PlaySFX("New Record");
        }
        
        win = newHighscore;
        // Puzzle runs that end out of shots skip freezing the paintballs.
        if (GameInfo.instance.gameType == GameType.Puzzle && outOfShots) {

        }
        else {
            PaintballManager.instance.FreezePaintballs();
            didFreeze = true;
        }


        // Stops the shot counter's coroutines so the Survival timer and shots do not continue
        // after game over.
        shotCounter.StopAllCoroutines();
        StartCoroutine(WaitForFreezingToFinish());
    }
    private void RemoveActivePaintballs()
    {
        foreach (GameObject paintball in GameObject.FindGameObjectsWithTag("Paintball")) {
            paintball.GetComponent<Paintball>().Remove();
        }
    }
    private IEnumerator WaitForFreezingToFinish()
    {
        lastFreezeTime = Time.time;
        freezeFinished = false;
        // Loops until a full second passes with no freeze update; each UpdateLastFreezeTime
        // restarts that second.
        while (lastFreezeTime > Time.time - 1)
        {
            yield return null;
        }
        if (!freezeFinished)
        {
            GetComponent<InGameMenuManager>().ShowGameOverMenu(win);
            SoundManager.StopSFX();
            SoundManager.PlaySFX(gameOverVoiceOver);
        }
        freezeFinished = true;
    }
    public void UpdateLastFreezeTime()
    {
        lastFreezeTime = Time.time;
    }
    public void WinPuzzle()
    {
        TutorialManager.instance.ForcePuzzleComplete();
        gameState = GameState.Winning;

        // Puzzle best scores are stored per level, under a key made of the mode name and the level
        // number.
        float highscore = PlayerPrefs.GetInt("High Score " + GameInfo.instance.gameType.ToString() + " " + GameInfo.instance.puzzleLevel);
        if (ScoreManager.instance.GetScore() > highscore)
        {
            PlayerPrefs.SetInt("High Score " + GameInfo.instance.gameType.ToString() + " " + GameInfo.instance.puzzleLevel, ScoreManager.instance.GetScore());
        }

        if (GameInfo.instance.puzzleLevel < 100)
        {
            PlayerPrefs.SetInt("Stage " + (GameInfo.instance.puzzleLevel+1).ToString() + " Unlocked", 0);
        }

        // Walks from the current level down to 1 and unlocks each milestone reached; level 30
        // unlocks the achievements for 25, 10 and 1.
        for(int i = GameInfo.instance.puzzleLevel; i > 0; i--)
        {
            if (puzzleAchievementLevels.Contains(i))
            {
                GooglePlayManager.instance.UnlockAchievementById(GetAchievementID(i));
            }
        }


        SoundManager.PlaySFX(puzzleWinVoiceOvers[Random.Range(0, puzzleWinVoiceOvers.Length)]);

        StartCoroutine(ShowWin());

    }
    private string GetAchievementID(int level)
    {
        // Only called with levels found in puzzleAchievementLevels, so IndexOf returns a valid
        // index into the parallel ID list.
        return puzzleAchievementIDs[puzzleAchievementLevels.IndexOf(level)];
    }
    private IEnumerator ShowWin()
    {
        // Waits 30 frames rather than seconds, so the delay still runs while Time.timeScale is 0.
        for(int i = 0; i < 30; i++)
        {
            yield return null;
        }
        GetComponent<InGameMenuManager>().ShowWinMenu();
    }
    public int GetPuzzleEarnedGems()
    {
        // The stage flag defaults to 1 when absent, so the first completion of a level gives 3
        // gems and sets it to 0; later completions give 1.
        if (PlayerPrefs.GetInt("Stage " + GameInfo.instance.puzzleLevel.ToString() + " Complete", 1) == 1) {
            PlayerPrefs.SetInt("Stage " + GameInfo.instance.puzzleLevel.ToString() + " Complete", 0);
            GemManager.instance.AddGems(3);
            return 3;
        }
        GemManager.instance.AddGems(1);
        return 1;
    }
    public void Continue()
    {
        gameState = GameState.Playing;
    }
    
}
