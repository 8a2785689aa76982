/*
 * Anchors each paintball whose collider enters this trigger.
 */
using UnityEngine;

public class TopBorder : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D other) {
		other.GetComponent <Paintball>().isAnchored = true;
	}
}
