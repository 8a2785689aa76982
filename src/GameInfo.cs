using UnityEngine;

/// <summary>
/// The chosen mode, puzzle level and difficulty, kept across scene loads.
/// </summary>
public class GameInfo : MonoBehaviour 
{
	public static GameInfo instance;
	
	public GameType gameType = GameType.None;
	public int puzzleLevel;
	public GameDifficulty gameDifficulty = GameDifficulty.None;
	
	void Awake()
	{
		// Only the first instance survives. Copies in scenes loaded later destroy themselves.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
