using UnityEngine;

public class PuzzleEarnedLabel : MonoBehaviour {
    void Awake() {
        Refresh();
    }

    void Refresh() {
        int gemsEarned = GameManager.instance.GetPuzzleEarnedGems();
        GetComponent<UILabel>().text = "+" + gemsEarned.ToString() + " Gems";
        // Three gems, paid on a level's first completion, unlocks the puzzle gems achievement.
        if(gemsEarned == 3) {
            GooglePlayManager.instance.UnlockAchievementById("ACHIEVEMENT_ID_PUZZLE_GEMS");
        }
    }
}
