/*
 * On wake, zeroes the music or effects volume whose stored mute flag is one.
 */
using UnityEngine;

public class InitializeAudio : MonoBehaviour {

	void Awake () {
		if (PlayerPrefs.GetInt("Music Mute") == 1) {
			SoundManager.SetVolumeMusic(0f);
		}
		if (PlayerPrefs.GetInt("SFX Mute") == 1) {
			SoundManager.SetVolumeSFX(0f);
		}
	}
}
