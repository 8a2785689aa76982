/*
 * Hides this object on puzzle level 100, the final level.
 */
using UnityEngine;

public class NextLevelPuzzle : MonoBehaviour {

    private void Awake() {
        if (GameInfo.instance.puzzleLevel == 100) {
            gameObject.SetActive(false);
        }
    }
}
