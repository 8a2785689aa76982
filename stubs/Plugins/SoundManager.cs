// Stand-in for the sound manager plug-in: a device that prints the clips it plays and the
// volumes it is set to.
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	static readonly Dictionary<string, int> cappedFrames = new Dictionary<string, int>();

	/// <summary>
	/// A clip that was never set plays nothing.
	/// </summary>
	public static void PlaySFX(string clipName)
	{
		if (!string.IsNullOrEmpty(clipName))
			Engine.Print("Sound: " + clipName);
	}

	public static void PlayCappedSFX(string clipName, string cappedID) { PlayCappedSFX(clipName, cappedID, 1, 1); }

	/// <summary>
	/// One clip at a time per cap id: another one with the same id in the same frame is skipped.
	/// </summary>
	public static void PlayCappedSFX(string clipName, string cappedID, float volume, float pitch)
	{
		int frame;
		if (cappedFrames.TryGetValue(cappedID, out frame) && frame == Time.frameCount)
			return;
		cappedFrames[cappedID] = Time.frameCount;
		PlaySFX(clipName);
	}

	public static void StopSFX() { Engine.Print("Sound effects stopped"); }
	public static void SetVolumeMusic(float volume) { Engine.Print("Music volume: " + volume); }
	public static void SetVolumeSFX(float volume) { Engine.Print("SFX volume: " + volume); }

	// Music would go on across scene loads; there is no music here to keep.
	public static void SetIgnoreLevelLoad(bool ignore) { }
}
