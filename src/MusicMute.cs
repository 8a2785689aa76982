/*
 * Keeps the saved music mute setting and the music volume in step with a UI toggle: toggle on
 * means full volume, toggle off means silence.
 */
using UnityEngine;

public class MusicMute : MonoBehaviour 
{
	
	public UIToggle toggle;
	private bool firstSkipped;
	
	void Awake()
	{
		if( PlayerPrefs.GetInt("Music Mute") == 1)
		{
			toggle.value = false;
		}
	}
	
	public void ValueChanged()
	{
		// The first call is ignored, so the first value the toggle reports neither saves the
		// setting nor changes the volume.
		if( !firstSkipped )
		{
			firstSkipped = true;
			return;
		}
		
		if( toggle.value )
		{
			PlayerPrefs.SetInt("Music Mute", 0);
			SoundManager.SetVolumeMusic(1.0f);
			
		}
		else
		{
			PlayerPrefs.SetInt("Music Mute", 1);
			SoundManager.SetVolumeMusic(0.0f);
		}
	}
}
