/*
 * Ends the game through GameManager, not as out of shots, when any 2D trigger collider enters this
 * object.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        GameManager.instance.GameOver(false);
    }
}
