/*
 * Shows the animation frames one by one at fps frames per second, waits one more second, then
 * leaves the splash screen.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour 
{
	public float fps;
	
	public Texture[] animation;
    private UITexture texture;
	
	void Awake()
	{
		texture = GetComponent<UITexture>();
		StartCoroutine( Animate() );
    }
	
	IEnumerator Animate()
	{
		var waitTime = new WaitForSeconds( 1.0f / fps );
		
		for( int i = 0; i < animation.Length; i++ )
		{
			texture.mainTexture = animation[i];
			yield return waitTime;
		}
		
		yield return new WaitForSeconds(1.0f);
		
		// PlayerPrefs.GetInt gives 0 for a missing key. Until the tutorial flag is set, the first
		// puzzle level starts with 100 gems and 3 bombs instead of the menu.
		if( PlayerPrefs.GetInt("Tutorial Puzzle") == 0 )
		{
			GameInfo.instance.gameType = GameType.Puzzle;
			GameInfo.instance.puzzleLevel = 1;
			GemManager.instance.SetGems( 100 );
			BombManager.instance.SetBombs( 3 );
            SceneManager.instance.TransitionToScene("InGame");
		}
		else
		{
			SceneManager.instance.TransitionToScene("Main Menu" );
		}
	}
}
