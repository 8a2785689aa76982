/*
 * Singleton that survives scene loads and runs every scene change. It fades in a transition panel,
 * loads "Empty Scene" in the background while the four labels shift from white to their colours,
 * then unloads unused assets and loads the requested scene by name. Leaving InGame or SplashScreen
 * for Main Menu skips all of this and loads directly. An enabled panel collider marks the load
 * screen as up, and RemoveLoadScreen later fades it out. It also shows interstitial ads based on
 * game mode and creates or destroys the Main Menu banner.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour 
{
	public static SceneManager instance;
	
	public Color filling;
	public Color bubbles;
	public Color with;
	public Color paint;
	
	private UILabel fillingLabel;
	private UILabel bubblesLabel;
	private UILabel withLabel;
	private UILabel paintLabel;
	
	private UIPanel transitionPanel;
	
	//scenes
	private string nextScene;
	
	/// <summary>
	/// Static, so the count spans scene loads. It counts entries into InGame in Puzzle mode.
	/// </summary>
	private static int puzzlePlays;
	
	//ads
    private int adBannerID;
    private bool interstitialDidLoad;
	
	/// <summary>
	/// Set when a scene is loaded directly without a fade. OnLevelWasLoaded reads it to hide the
	/// panel at once and then clears it.
	/// </summary>
	private bool skipLoading;
	
	/// <summary>
	/// Only the first instance is kept across loads. Later copies destroy themselves, so Init runs
	/// once.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
    /// <summary>
    /// Subscribed only while enabled, so the ad events reach this object only while it is active.
    /// </summary>
    void OnEnable()
    {
		AdBuddizManager.didCacheAd += InterstitialDidLoad;
		AdBuddizManager.didShowAd += InterstitialDidShow;
    }

    void OnDisable()
    {
		AdBuddizManager.didCacheAd -= InterstitialDidLoad;
		AdBuddizManager.didShowAd -= InterstitialDidShow;
    }
	
	private void Init()
	{
		transitionPanel = GameObject.Find("Transition Panel").GetComponent<UIPanel>();
		// The panel starts clear, and the collider is off, which means no load screen is up.
		UpdateTransitionAlpha(0.0f);
		transitionPanel.collider.enabled = false;
		
		// The labels are children of the panel named Filling, Bubbles, With and Paint. They must
		// be found again whenever the panel is looked up anew.
		AssignLabels(transitionPanel.transform);
		
		CacheInterstitialAd();
		
		// When the game starts straight in InGame, no transition fades out the load screen, so the
		// intro starts here.
		if( Application.loadedLevelName == "InGame" ) 
		{
			GameManager.instance.StartGameIntro();
		}
	}
	
	private void AssignLabels( Transform parent )
	{
		fillingLabel = parent.Find("Filling").GetComponent<UILabel>();
		bubblesLabel = parent.Find("Bubbles").GetComponent<UILabel>();
		withLabel = parent.Find("With").GetComponent<UILabel>();
		paintLabel = parent.Find("Paint").GetComponent<UILabel>();
	}
	
	public void TransitionToScene( string sceneName )
	{
		TransitionToScene( sceneName, false );
	}
	
	public void TransitionToScene( string sceneName, bool showPowerups )
	{
		Debug.Log( "Transitioning To Scene: " + sceneName );
		//running into issue with showing colors at wrong times
		//final call to animation goes to zero
		//set it here
		UpdateLabelColors( 0.0f );
		
		// Ads are not shown when leaving the splash screen or when there is no game info.
		if( GameInfo.instance != null && Application.loadedLevelName != "SplashScreen" )
		{
		if( GameInfo.instance.gameType == GameType.Classic || GameInfo.instance.gameType == GameType.Survival )
		{
			if( Application.loadedLevelName == "InGame" )
			{
            	ShowInterstitialAd();
			}
		}
		else if( GameInfo.instance.gameType == GameType.Puzzle && sceneName == "InGame" )
		{
			// The post-increment compares the old count, so an ad shows on the 1st, 4th, 7th and
			// every third puzzle entry after that (counts 0, 3, 6).
			if( (puzzlePlays++)%3 == 0 )
			{
            	ShowInterstitialAd();
			}
		}
		}
		
		// Returning to Main Menu without showPowerups clears the mode, level and difficulty.
		if( GameInfo.instance!= null && !showPowerups && sceneName == "Main Menu" )
		{
			GameInfo.instance.gameType = GameType.None;
			GameInfo.instance.puzzleLevel = 0;
			GameInfo.instance.gameDifficulty = GameDifficulty.None;
		}
		
		nextScene = sceneName;
		
		if( Application.loadedLevelName == "InGame" || Application.loadedLevelName == "SplashScreen" )
		{
			if( sceneName == "Main Menu" )
			{
				// The next OnLevelWasLoaded uses this flag to remove the panel at once, because no
				// fade or Empty Scene step runs.
				skipLoading = true;
				Application.LoadLevel(sceneName);
				return;
			}
		}
		if( Application.loadedLevelName == "Main Menu" )
		{
			// The menu banner is destroyed before the menu is left.
			CloseBannerAd();
		}
		
		// Each scene has its own panel, so it is found again. Turning the collider on blocks input
		// and marks the load screen as up.
		transitionPanel = GameObject.Find("Transition Panel").GetComponent<UIPanel>();
		transitionPanel.collider.enabled = true;
		
		// Fades the panel in over 0.4 s of unscaled time, so a paused timeScale does not stall it,
		// then starts loading Empty Scene.
		LeanTween.value( gameObject, UpdateTransitionAlpha, 0.0f, 1.0f, 0.4f).
			setEase(LeanTweenType.easeInQuad).
			setOnComplete( LoadEmptyScene ).
			setUseEstimatedTime(true);
	}
	
	private void LoadEmptyScene()
	{
		var operation = Application.LoadLevelAsync("Empty Scene");
		// Activation is held back until LoadingLevel finishes the colour animation.
		operation.allowSceneActivation = false;
		
		StartCoroutine(LoadingLevel(operation));
	}
	
	private void LoadNextScene()
	{
		Application.LoadLevel( nextScene );
	}

	/// <summary>
	/// Waits 0.2 s of unscaled time, then moves the label colours from white toward their targets.
	/// The inner Min is at most 0.01, so Max always gives 0.02, and the colours take 50 frames
	/// whatever the frame rate.
	/// </summary>
	IEnumerator LoadingLevel( AsyncOperation operation )
	{
		float startTime = Time.unscaledTime;
		
		while( Time.unscaledTime - startTime < 0.2f )
			yield return null;
		
		float step = 0.0f;
		
		while( step < 1.0f )
		{
			UpdateLabelColors( step );
			yield return null;
			step += Mathf.Max( 0.02f, Mathf.Min(Time.unscaledDeltaTime, 1.0f/100.0f) );
		}
		
		// Lets Empty Scene activate, which fires OnLevelWasLoaded.
		operation.allowSceneActivation = true;
	}
	
	private void UpdateLabelColors( float progress )
	{
		fillingLabel.color = Color.Lerp( Color.white, filling, progress );
		bubblesLabel.color = Color.Lerp( Color.white, bubbles, progress );
		withLabel.color = Color.Lerp( Color.white, with, progress );
		paintLabel.color = Color.Lerp( Color.white, paint, progress );
	}
	
	private void UpdateTransitionAlpha( float val )
	{
		transitionPanel.alpha = val;
	}
	
	void OnLevelWasLoaded( int scene )
	{
		// Copies that are about to be destroyed in Awake ignore the event.
		if( this != instance )
		return;
		
		// Resets time scale so that the later WaitForSeconds delays, which use scaled time, run
		// normally.
		Time.timeScale = 1.0f;
		
		//just starting a new level
		if( Application.loadedLevelName == "Empty Scene" )
		{
			// Arriving at Empty Scene is the middle of a transition, so the requested scene is
			// loaded after assets are freed.
			StartCoroutine( UnloadAssets() );
		}
		else
		{
			transitionPanel = GameObject.Find("Transition Panel").GetComponent<UIPanel>();
			
			// Without skipLoading the banner comes once the load screen is removed.
			if( Application.loadedLevelName == "Main Menu" && skipLoading )
			{
				CreateBannerAd();
			}
			
			// After a direct load the panel is hidden and unblocked at once and the flag is
			// cleared. Otherwise the collider stays on, so the load screen stays marked as up
			// until RemoveLoadScreen is called.
			if( skipLoading )
			{
				transitionPanel.collider.enabled = false;
				UpdateTransitionAlpha(0.0f);
				AssignLabels(transitionPanel.transform);
				skipLoading = false;
			}
			else
			{
				transitionPanel.collider.enabled = true;
				AssignLabels(transitionPanel.transform);
			}
		}
	}
	
	/// <summary>
	/// Waits 0.2 s, frees unused assets, waits 0.2 s more, then loads the scene stored in
	/// nextScene.
	/// </summary>
	IEnumerator UnloadAssets()
	{
		yield return new WaitForSeconds( 0.2f );
		
		var operation = Resources.UnloadUnusedAssets();
		
		while( !operation.isDone )
		{
			yield return null;
		}
		
		yield return new WaitForSeconds( 0.2f );
		
		LoadNextScene();
	}
	
	public void RemoveLoadScreen()
	{
		// Does nothing when no load screen is up.
		if( !transitionPanel.collider.enabled )
			return;
		
		Invoke("RemoveLoadScreenActual", 0.2f);
	}
	
	private void RemoveLoadScreenActual()
	{
		// Checked again because the state can change during the 0.2 s delay. This way repeated
		// calls start only one fade-out.
		if( !transitionPanel.collider.enabled )
			return;
		
		transitionPanel.collider.enabled = false;
		// Fades out over 0.4 s of unscaled time. On Main Menu the banner appears only once the
		// fade is done.
		LeanTween.value( gameObject, UpdateTransitionAlpha, 1.0f, 0.0f, 0.4f).
			setEase(LeanTweenType.easeOutQuad).
			setUseEstimatedTime(true).
			setOnComplete( LoadScreenRemoved );
		
		if( Application.loadedLevelName == "InGame" )
		{
			GameManager.instance.StartGameIntro();
		}
	}
	
	private void LoadScreenRemoved()
	{
		if( Application.loadedLevelName == "Main Menu" )
		{
			CreateBannerAd();
		}
	}
	
	private void CreateBannerAd()
	{
		// The banner id is kept so that CloseBannerAd can destroy this banner.
		adBannerID = AndroidAdMobController.instance.CreateAdBanner( TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER ).id;
	}
	
	private void CloseBannerAd()
	{
		AndroidAdMobController.instance.DestroyBanner( adBannerID );
	}
	
    private void CacheInterstitialAd()
    {
        AdBuddizBinding.CacheAds();
    }
	
    private void ShowInterstitialAd()
    {
        //Show an Interstitial if one is loaded
		AdBuddizBinding.ShowAd();
    }
	
    private void InterstitialDidLoad()
    {
        interstitialDidLoad = true;
    }

    private void InterstitialDidShow()
    {
        interstitialDidLoad = false;
        // Once an ad has been shown, the next one is cached right away.
        CacheInterstitialAd();
    }
}
