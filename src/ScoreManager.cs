/*
 * Keeps the score and its side effects. Match points are collected by AddTrackedScore while
 * FinishScoreTracking waits for three quiet frames, then AddScore applies the difficulty, streak
 * and powerup multipliers once and pops a floating label at the stored position. AddScore then
 * checks high score, survival level, classic achievements, gem rewards and voice-overs. Streak and
 * powerup state change both the added points and the label text, and the streak label swaps text
 * with a fade.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour {
    public static ScoreManager instance;
    public MainMenuGems gemsUI;
    public UILabel streakLabel;
    public GameObject nextLevelLabel;
    public ShotCounter shotCounter;
    public Camera guiCam;
    public Camera mainCam;
    public Transform gameUIContainer;
    public UILabel scoreLabel;
    public GameObject scoreGainedLabel;
    public string[] congratulatoryVoiceOvers;

    private int score;

    private int lastScoreTrackingFrame;
    private int trackedScore;
    private Color storedColor;
    private Vector3 storedPosition;

    private int gemsGained;
    private int survivalLevel;
    /// <summary>
    /// Each threshold crossed in Survival raises survivalLevel, shows the next-level label and
    /// shortens the row-add interval, five times at most.
    /// </summary>
    private int[] survivalLevelRanges = { 1000, 5000, 10000, 25000, 100000 };
    /// <summary>
    /// Matches classicAchievementIDs index for index; achievementIndex walks both together.
    /// </summary>
    private int[] classicAchievements = { 10000, 25000, 50000, 100000, 250000, 500000, 1000000 };
    private string[] classicAchievementIDs = { "ACHIEVEMENT_ID_CLASSIC_1", "ACHIEVEMENT_ID_CLASSIC_2", "ACHIEVEMENT_ID_CLASSIC_3", "ACHIEVEMENT_ID_CLASSIC_4", "ACHIEVEMENT_ID_CLASSIC_5", "ACHIEVEMENT_ID_CLASSIC_6", "ACHIEVEMENT_ID_CLASSIC_7" };
    private int achievementIndex;

    private int streak;
    private bool beatHighScore;
    private int highScore;
    private int voiceOversPlayed;

    void Awake() {
        instance = this;
        scoreLabel.text = "" + 0;
        streakLabel.text = string.Empty;
        streakLabel.effectColor = LoadBackground.instance.GetColor();

        Color[] colors = LoadBackground.instance.GetNextLevelColors();
        UILabel nextLevelBasicLabel = nextLevelLabel.GetComponent<UILabel>();
        nextLevelBasicLabel.gradientTop = colors[0];
        nextLevelBasicLabel.gradientBottom = colors[1];

        if(GameInfo.instance.gameType == GameType.Classic) {
            // Classic reads a float under a per-type key and Survival an int under its own key;
            // Puzzle keeps 0, so beatHighScore starts true and no high-score text appears.
            highScore = (int)PlayerPrefs.GetFloat("High Score " + GameInfo.instance.gameType.ToString());
        } else if(GameInfo.instance.gameType == GameType.Survival) {
            highScore = PlayerPrefs.GetInt("Best Score Survival");
        }
        if(highScore == 0) {
            beatHighScore = true;
        }
    }

    /// <summary>
    /// Stays 1 unless Start sees Medium (1.25) or Hard (1.5).
    /// </summary>
    private float difficultyMultiplier = 1f;
    void Start() {
        switch(GameInfo.instance.gameDifficulty) {
            case GameDifficulty.Easy:
            difficultyMultiplier = 1f;
            break;
            case GameDifficulty.Medium:
            difficultyMultiplier = 1.25f;
            break;
            case GameDifficulty.Hard:
            difficultyMultiplier = 1.5f;
            break;
        }
    }

    public void StartScoreTracking() {
        trackedScore = 0;
        SoundManager.PlaySFX("Bubble Group Cleared");
        StartCoroutine(FinishScoreTracking());
    }

    IEnumerator FinishScoreTracking() {
        lastScoreTrackingFrame = Time.frameCount;
        // Each AddTrackedScore moves lastScoreTrackingFrame forward, so the wait ends three frames
        // after the last addition: an addition at frame 100 ends it at frame 103.
        while(lastScoreTrackingFrame > Time.frameCount - 3) {
            yield return null;
        }
        // The raw total is passed because AddScore applies the difficulty multiplier itself.
        AddScore(GetLastTrackedScoreRaw());
        CreateScoreGainedLabel(storedPosition);
    }

    public void AddTrackedScore(int addedScore) {
        trackedScore += addedScore;
        lastScoreTrackingFrame = Time.frameCount;
    }

    public int GetLastTrackedScore() {
        // Applies difficulty only: 200 raw on Hard shows 300, and the streak appears separately as
        // a suffix.
        return (int)(trackedScore * difficultyMultiplier);
    }

    public int GetLastTrackedScoreRaw() {
        return trackedScore;
    }

    public int GetScore() {
        return score;
    }

    public void SetStoredColor(Color color) {
        storedColor = color;
    }

    public void SetStoredPosition(Vector3 pos) {
        storedPosition = pos;
    }

    public void AddScore(int addedScore) {

        addedScore = (int)(addedScore * difficultyMultiplier);
        // Max keeps a zero streak from wiping the points: 100 raw on Medium is 125, then streak 3
        // with a 2x powerup multiplies it to 750.
        addedScore *= Mathf.Max(1, streak * powerupMultiplier);
        score += addedScore;
        // The high-score text shows once per game, only outside Puzzle.
        if(!beatHighScore && GameInfo.instance.gameType != GameType.Puzzle && score > highScore) {
            beatHighScore = true;
            CongratulatoryTextManager.instance.ShowHighScoreText();
        }
        scoreLabel.text = "" + score;
        if(GameInfo.instance.gameType == GameType.Survival && survivalLevel < survivalLevelRanges.Length && score > survivalLevelRanges[survivalLevel]) {
            survivalLevel++;
            ShowNextLevelLabel();
            shotCounter.LowerAddRowInterval();
        }

        if(GameInfo.instance.gameType == GameType.Classic) {
            // One achievement per call, so a large jump unlocks only the next one in order.
            if(achievementIndex < classicAchievements.Length && score > classicAchievements[achievementIndex]) {
                GooglePlayManager.instance.UnlockAchievementById(classicAchievementIDs[achievementIndex]);
                achievementIndex++;
            }
        }

        // At most one gem per call, each time the score passes the next 5000 step: from 0 to 12000
        // earns the first gem, and the second waits for the next AddScore.
        if(GameInfo.instance.gameType != GameType.Puzzle && score - (gemsGained * 5000) > 5000) {
            SoundManager.PlaySFX("Glow Gems Earned");
            gemsGained++;
            GemManager.instance.AddGems(1);
            gemsUI.ShowAddedGems();
        }

        // Same 5000 step as gems, but Puzzle counts too.
        if(score - (voiceOversPlayed * 5000) > 5000) {
            voiceOversPlayed++;
            SoundManager.PlaySFX(congratulatoryVoiceOvers[Random.Range(0, congratulatoryVoiceOvers.Length)]);
        }
    }

    void ShowNextLevelLabel() {
        nextLevelLabel.SetActive(true);
        // Scales up over 2 seconds, then HideNextLevelLabel waits 1.5 seconds, shrinks it over 1
        // second and deactivates it.
        LeanTween.scale(nextLevelLabel, Vector3.one, 2f).setEase(LeanTweenType.easeOutElastic).setOnComplete(HideNextLevelLabel);
    }

    void HideNextLevelLabel() {
        LeanTween.scale(nextLevelLabel, Vector3.one * 0.001f, 1f).setEase(LeanTweenType.easeInQuint).setOnComplete(DeactivateNextLevelLabel).setDelay(1.5f);
    }

    void DeactivateNextLevelLabel() {
        nextLevelLabel.SetActive(false);
        // The tutorial step starts whenever its PlayerPrefs flag is still 0.
        if(PlayerPrefs.GetInt("Tutorial SurvivalNextLevel") == 0) {
            TutorialManager.instance.StartNextTutorial();
        }
    }

    public void CreateScoreGainedLabel(Vector3 pos) {
        // Maps the world point through viewport space so the label appears at the same screen spot
        // under the GUI camera.
        Vector3 viewportPos = mainCam.WorldToViewportPoint(pos);
        Vector3 worldPos = guiCam.ViewportToWorldPoint(viewportPos);
        worldPos.z = 0;
        GameObject scoreGainedLabelClone = Instantiate(scoreGainedLabel, worldPos, Quaternion.identity) as GameObject;
        scoreGainedLabelClone.transform.parent = gameUIContainer;
        scoreGainedLabelClone.transform.localScale = Vector3.one * 0.001f;
        scoreGainedLabelClone.transform.position = worldPos;
        UILabel gainedLabel = scoreGainedLabelClone.GetComponent<UILabel>();
        // A streak above 1 adds the combined multiplier: 150 with streak 3 and a 2x powerup reads
        // "150x6".
        gainedLabel.text = "" + GetLastTrackedScore() + (streak > 1 ? "x" + (streak * powerupMultiplier) : string.Empty);
        gainedLabel.color = storedColor;
    }

    public void IncreaseStreak() {
        UpdateStreakLabel("x" + (++streak));
        // Combo text fires on every fourth streak up to 40: streak 4 uses index 0, and 40 uses
        // index 9.
        if(streak % 4 == 0 && streak <= 40) {
            CongratulatoryTextManager.instance.ShowComboText(streak / 4 - 1);
        }
    }

    public void ResetStreak() {
        streak = 0;
        UpdateStreakLabel(string.Empty);
    }

    void UpdateStreakLabel(string newLabel) {
        if(streakLabel.text == newLabel) {
            return;
        }
        // Fades out over 0.25 seconds, then SetStreakLabel receives newLabel through the complete
        // parameter, sets the text and fades back in.
        LeanTween.value(gameObject, SetStreakAlpha, 1f, 0f, 0.25f).setOnComplete(SetStreakLabel).setOnCompleteParam(newLabel);
    }

    void SetStreakAlpha(float val) {
        streakLabel.alpha = val;
    }

    void SetStreakLabel(object newLabel) {
        streakLabel.text = (string)newLabel;
        LeanTween.value(gameObject, SetStreakAlpha, 0f, 1f, 0.25f);
    }
	
	#region Powerup Activation
	
	/// <summary>
	/// Matched by exact GameObject name; any other name starts no powerup.
	/// </summary>
	public void ActivateMultiplier(GameObject obj) {
		//Name Of Gameobject
		if(obj.name=="2x Score") {
			StartCoroutine(MultiplierPowerup(2));
		} else  if(obj.name=="4x Score") {
			StartCoroutine(MultiplierPowerup(4));			
		}
	}
	
	#endregion
	
	#region Powerup Logic
	
	private int powerupMultiplier=1;
	
	/// <summary>
	/// Sets the multiplier that AddScore and the floating label read, and sets it back to 1 after
	/// 20 seconds.
	/// </summary>
	IEnumerator MultiplierPowerup(int multiplier) {
		powerupMultiplier = multiplier;
		
		yield return new WaitForSeconds(20f);
		
		powerupMultiplier=1;
	}
	
	#endregion
}
