using UnityEngine;

/// <summary>
/// The bomb count, saved in PlayerPrefs and kept across scene loads.
/// </summary>
public class BombManager : MonoBehaviour 
{
	public static BombManager instance;
	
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
	
	public int GetBombs()
	{
		return PlayerPrefs.GetInt("Bombs");
	}
	
	public void SetBombs( int bombs )
	{
		PlayerPrefs.SetInt("Bombs", bombs);
		PlayerPrefs.Save();
	}
	
	public void AddBombs( int bombs )
	{
		SetBombs( GetBombs() + bombs );
	}
	
	/// <summary>
	/// The in-game bomb button. With none left it offers to buy more; a busy launcher or a bomb
	/// already loaded ignores the tap.
	/// </summary>
	public void UseBomb()
	{
		if( GameManager.instance.gameState != GameState.Playing )
			return;
		
		if( GetBombs() <= 0 )
		{
			InGameMenuManager.instance.PromptBuyBombs();
		}
		else if( PaintballLauncher.instance.CanFire() && !PaintballLauncher.instance.BombActive() )
		{
			AddBombs( -1 );
			PaintballLauncher.instance.ActivateBomb();
		}
	}
}
