/*
 * On click, stores this object's configured difficulty in the shared GameInfo.
 */
using UnityEngine;

public class ChooseDifficulty : MonoBehaviour {
	public GameDifficulty difficulty;

	void OnClick()
	{
		GameInfo.instance.gameDifficulty = difficulty;
	}
}
