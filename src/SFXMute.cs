/*
 * Keeps the saved sound-effects mute setting and the effects volume in step with a UI toggle, in
 * the same way as the music toggle.
 */
using UnityEngine;

public class SFXMute : MonoBehaviour 
{
	public UIToggle toggle;
	private bool firstSkipped;
	
	void Awake()
	{
		if( PlayerPrefs.GetInt("SFX Mute") == 1)
		{
			toggle.value = false;
		}
	}
	
	public void ValueChanged()
	{
		// The first call is ignored and sets nothing; only later changes save the setting and set
		// the volume.
		if( !firstSkipped )
		{
			firstSkipped = true;
			return;
		}
		
		if( toggle.value )
		{
			PlayerPrefs.SetInt("SFX Mute", 0);
			SoundManager.SetVolumeSFX(1.0f);
			
		}
		else
		{
			PlayerPrefs.SetInt("SFX Mute", 1);
			SoundManager.SetVolumeSFX(0.0f);
		}
	}
}
