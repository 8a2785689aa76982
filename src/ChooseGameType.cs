/*
 * On click, stores this object's configured game type in the shared GameInfo.
 */
using UnityEngine;

public class ChooseGameType : MonoBehaviour {
	public GameType type;
	
	void OnClick()
	{
		GameInfo.instance.gameType = type;
	}
}
