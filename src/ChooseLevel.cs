/*
 * On click, stores this object's configured puzzle level in the shared GameInfo.
 */
using UnityEngine;

public class ChooseLevel : MonoBehaviour {
	public int level;

	void OnClick()
	{
		GameInfo.instance.puzzleLevel = level;
	}
}
