/*
 * Builds the InGame scene in code. It sets the 2D layer collisions, then adds the camera sized to
 * the play-area constants, the tinted background and the splatter layer. A single Game object
 * holds the GameManager and InGameMenuManager, which most later parts are wired into. The board's
 * PaintballManager and the launcher share one explosion prefab. One ShotCounter is handed to every
 * component that needs it. The tutorial panels, power-up buttons and sliding menus start inactive,
 * and the menus are pushed below the screen only after their content is made. The transition panel
 * comes last.
 */
using UnityEngine;
using Make = Build;

/// <summary>
/// The InGame scene as Unity would load it, made in the order the scripts' Awake calls need:
/// camera, background, splatters, the game manager, the board, the game UI, the tutorial, the
/// launcher, the walls, the sliding menus and the transition panel.
/// </summary>
public static class InGameScene
{
	// The play area: the side walls' inner faces, the top wall's lower face, the view's top and bottom.
	const float Left = -0.1375f, Right = 3.3f, Top = 0.1375f, ViewTop = 0.5f, ViewBottom = -8.1f;
	/// <summary>
	/// With the constants above, CentreX is (-0.1375 + 3.3) / 2 = 1.58125 and CentreY is (0.5 -
	/// 8.1) / 2 = -3.8.
	/// </summary>
	const float CentreX = (Left + Right) / 2, CentreY = (ViewTop + ViewBottom) / 2;

	public static void Build()
	{
		// Project settings: shots pass through the game-over line, which ignores the walls too.
		int flying = LayerMask.NameToLayer("Paintball"), walls = LayerMask.NameToLayer("Border"), bottom = LayerMask.NameToLayer("GameOver");
		// Collisions between the GameOver layer and the Paintball and Border layers are turned
		// off.
		Physics2D.IgnoreLayerCollision(bottom, flying);
		Physics2D.IgnoreLayerCollision(bottom, walls);
		// Objects on the Paintball layer do not collide with each other.
		Physics2D.IgnoreLayerCollision(flying, flying);

		GameObject cameraObject = Make.Object("Main Camera", null, new Vector3(CentreX, CentreY, -10));
		cameraObject.tag = "MainCamera";
		Camera mainCam = cameraObject.AddComponent<Camera>();
		// An orthographic size is half the view height: (0.5 + 8.1) / 2 = 4.3 around y -3.8 spans
		// y 0.5 down to -8.1.
		mainCam.orthographicSize = (ViewTop - ViewBottom) / 2;

		// BackgroundMovement sets the background's local position in degrees of tilt; the parent's scale makes that a drift.
		Transform backdrop = Make.Object("Backdrop", null, new Vector3(CentreX, CentreY, 10)).transform;
		// With scale 0.02, a local offset of 10 on the background moves it 0.2 world units, and
		// its 300 by 500 scale covers 6 by 10 units.
		backdrop.localScale = new Vector3(0.02f, 0.02f, 1);
		GameObject background = Make.Object("Background", backdrop, Vector3.zero);
		background.transform.localScale = new Vector3(300, 500, 1);
		background.AddComponent<Renderer>();
		LoadBackground load = background.AddComponent<LoadBackground>();
		load.backgroundColors = new[] {
			new Color(0.2f, 0.5f, 0.9f), new Color(0.9f, 0.3f, 0.5f), new Color(0.3f, 0.7f, 0.3f), new Color(0.6f, 0.3f, 0.8f), new Color(0.95f, 0.55f, 0.1f)
		};
		// The array holds two entries per background colour: index 2i is that colour halfway to
		// white and 2i + 1 is the colour itself, so colour 0 fills indices 0 and 1.
		load.nextLevelColors = new Color[10];
		for (int i = 0; i < 5; i++)
		{
			load.nextLevelColors[i * 2] = Color.Lerp(load.backgroundColors[i], Color.white, 0.5f);
			load.nextLevelColors[i * 2 + 1] = load.backgroundColors[i];
		}
		background.AddComponent<BackgroundMovement>();

		GameObject splatters = Make.Object("Splatters", null, new Vector3(CentreX, CentreY, 9));
		// The splatter quad covers the play width (3.4375) and the view height (8.6), at z 9
		// between the background at z 10 and the board at z 0.
		splatters.transform.localScale = new Vector3(Right - Left, ViewTop - ViewBottom, 1);
		splatters.AddComponent<Renderer>();
		splatters.AddComponent<BackgroundSplatterTexture>();
		SplatterManager splatterManager = splatters.AddComponent<SplatterManager>();
		// Both the splatter infos and the splat prefab are created here and given to the
		// SplatterManager.
		splatterManager.splatterInfo = InGamePrefabs.Splatters();
		splatterManager.baseSplatPrefab = InGamePrefabs.Splat();

		GameObject game = Make.Object("Game", null);
		GameManager gameManager = game.AddComponent<GameManager>();
		InGameMenuManager menu = game.AddComponent<InGameMenuManager>();
		// Each voice-over list holds two clip names, the name with " Female" and with " Male".
		gameManager.puzzleWinVoiceOvers = Clips("Puzzle Win");
		gameManager.gameOverNoHighScoreVoiceOvers = Clips("Game Over");
		gameManager.gameOverHighScoreVoiceOvers = Clips("New High Score");
		gameManager.gameOverBestTimeVoiceOvers = Clips("New Best Time");
		gameManager.classicIntroVoiceOvers = Clips("Classic Intro");
		gameManager.survivalIntroVoiceOvers = Clips("Survival Intro");
		menu.puzzleContinueVoiceOvers = Clips("Puzzle Continue");
		menu.puzzleFailedVoiceOvers = Clips("Puzzle Failed");

		// The board wakes before the shot counter, whose Awake clears the label in Survival.
		GameObject board = Make.Object("Board", null, new Vector3(0, 3, 0));
		gameManager.gameBoard = board;
		PaintballManager paintballs = board.AddComponent<PaintballManager>();
		GameObject explosion = InGamePrefabs.Explosion();
		// Twelve balls per row at 0.275 spacing match the 12 columns and the cell size Commands
		// uses to draw the board.
		paintballs.ballsPerRow = 12;
		paintballs.ballOffset = 0.275f;
		paintballs.grayPaintball = new Material { name = "Gray Paintball", color = Color.gray };
		// The balls come in PaintColor order, and the explosion prefab is shared with the
		// launcher's bomb.
		paintballs.paintballPrefabs = InGamePrefabs.Balls(explosion);

		// The game UI: the score-gained labels are put in it too.
		Transform ui = Make.Object("UI", null).transform;
		Camera guiCam = Make.Add<Camera>("Camera", ui);
		// Half the screen height as orthographic size makes one GUI unit one pixel; the integer
		// division drops the half pixel of an odd height.
		guiCam.orthographicSize = Screen.height / 2;

		ShotCounter shotCounter = Make.Label("Shots", ui).gameObject.AddComponent<ShotCounter>();
		// The same ShotCounter also goes to the score manager, the clocks and the launcher below.
		gameManager.shotCounter = menu.shotCounter = paintballs.shotCounter = shotCounter;
		// The survival timer and the to-row widgets start inactive.
		shotCounter.survivalTimerContainer = Make.Object("Timer", shotCounter.transform, false);
		shotCounter.minutesLabel = Make.Label("Minutes", shotCounter.survivalTimerContainer.transform, "00");
		Make.Label("Colon", shotCounter.survivalTimerContainer.transform, ":");
		shotCounter.secondsLabel = Make.Label("Seconds", shotCounter.survivalTimerContainer.transform, "00");
		shotCounter.millisecondsLabel = Make.Label("Milliseconds", shotCounter.survivalTimerContainer.transform, "00");
		shotCounter.toRowSprite = Make.Sprite("To Row", shotCounter.transform, "Next Row", false).gameObject;
		shotCounter.secondsToRowLabel = Make.Label("Row Seconds", shotCounter.transform, "30", false);
		shotCounter.semicolonToRowLabel = Make.Label("Row Colon", shotCounter.transform, ":", false);
		shotCounter.millisecondsToRowLabel = Make.Label("Row Milliseconds", shotCounter.transform, "00", false);

		UILabel scoreLabel = Make.Label("Score", ui);
		ScoreManager scoreManager = scoreLabel.gameObject.AddComponent<ScoreManager>();
		scoreManager.scoreLabel = scoreLabel;
		scoreManager.streakLabel = Make.Label("Streak", ui);
		scoreManager.gemsUI = Make.Label("Gems", ui).gameObject.AddComponent<MainMenuGems>();
		scoreManager.gemsUI.addedGems = Make.Label("Added", scoreManager.gemsUI.transform, "+1");
		// Alpha 0 hides the "+1" label, and Commands.Show skips it.
		scoreManager.gemsUI.addedGems.alpha = 0;
		scoreManager.nextLevelLabel = Make.Label("Next Level", ui, "Next Level!", false).gameObject;
		// Besides starting inactive, the label's 0.001 scale counts as off screen in Commands.
		scoreManager.nextLevelLabel.transform.localScale = Vector3.one * 0.001f;
		scoreManager.shotCounter = shotCounter;
		scoreManager.guiCam = guiCam;
		scoreManager.mainCam = mainCam;
		scoreManager.gameUIContainer = ui;
		scoreManager.scoreGainedLabel = InGamePrefabs.ScoreGainedLabel();
		scoreManager.congratulatoryVoiceOvers = Clips("Congratulations");

		// The Bomb lambda reads BombManager.instance when clicked, not while building, and this
		// scene does not make one.
		Make.Button("Pause", ui, menu.Pause);
		Make.Button("Bomb", ui, () => BombManager.instance.UseBomb());

		// The power-up buttons GameManager.Awake turns on by mode; ScoreManager and ShotCounter read their names.
		UIButton wallAim = Make.Button("Wall Aim", ui, null, false);
		WallAimPowerup wallAimPowerup = wallAim.gameObject.AddComponent<WallAimPowerup>();
		gameManager.powerupWallAim = wallAim.gameObject;
		gameManager.powerupCircleTimer = Outline("Booster Timer", ui);
		gameManager.powerupCircleTimerSmall = Outline("Clock Timer", ui);
		gameManager.countdownCircleTimer = Outline("Countdown Timer", ui);
		// Both boosters share one circle outline; index 0 becomes the small power-up and index 1
		// the large.
		MultiplierPowerup[] boosters = { Make.Clickable<MultiplierPowerup>("2x Score", ui, false), Make.Clickable<MultiplierPowerup>("4x Score", ui, false) };
		foreach (MultiplierPowerup booster in boosters)
		{
			booster.scoreManager = scoreManager;
			booster.outline = gameManager.powerupCircleTimer.GetComponent<CircleTimer>();
		}
		gameManager.powerupScoreSmall = boosters[0].gameObject;
		gameManager.powerupScoreLarge = boosters[1].gameObject;
		// Both clocks share the small circle outline and the countdown outline.
		TimerPowerup[] clocks = { Make.Clickable<TimerPowerup>("Timer Small", ui, false), Make.Clickable<TimerPowerup>("Timer Large", ui, false) };
		foreach (TimerPowerup clock in clocks)
		{
			clock.shotCounter = shotCounter;
			clock.outline = gameManager.powerupCircleTimerSmall.GetComponent<CircleTimer>();
			clock.timerOutline = gameManager.countdownCircleTimer.GetComponent<CircleTimer>();
		}
		gameManager.powerupTimerSmall = clocks[0].gameObject;
		gameManager.powerupTimerLarge = clocks[1].gameObject;

		CongratulatoryTextManager texts = Make.Add<CongratulatoryTextManager>("Texts", ui);
		string[] combos = { "Nice!", "Great!", "Awesome!", "Amazing!", "Brilliant!", "Fantastic!", "Incredible!", "Unbelievable!", "Legendary!", "Paint Master!" };
		// There is one inactive label per combo text, named "Combo 1" to "Combo 10".
		texts.comboTexts = new GameObject[combos.Length];
		for (int i = 0; i < combos.Length; i++)
			texts.comboTexts[i] = Make.Label("Combo " + (i + 1), texts.transform, combos[i], false).gameObject;
		texts.highScoreText = Make.Label("High Score", texts.transform, "New High Score!", false).gameObject;
		texts.bestTimeText = Make.Label("Best Time", texts.transform, "New Best Time!", false).gameObject;
		texts.dangerLabel = Make.Label("Danger", texts.transform, "Danger!", false).gameObject;

		TutorialManager tutorial = Make.Add<TutorialManager>("Tutorial", null);
		Transform t = tutorial.transform;
		// Tap panels carry a ProgressTutorial with onClick set, so while one is clickable Commands
		// treats it as the blocker in front of all else.
		tutorial.puzzle = new[] {
			Panel(t, "Puzzle 1", "Clear every colour of paint from the board to win the level.", true),
			Panel(t, "Puzzle 2", "Touch above the launcher to aim, release to fire. Hit three or more of one colour to burst them.", false, "Aim Here"),
			// The rest of a burst's pops carry the tutorial on through these two, a while each.
			Panel(t, "Puzzle 3", "Great! The whole group of that colour bursts, and what hangs from it falls.", false, null, 2.5f),
			Panel(t, "Puzzle 4", "Every level gives you a number of shots. Use them well!", false, null, 2.5f),
			Panel(t, "Puzzle 5", "Tap the spare ball beside the launcher to swap it with the loaded one.", false, "Tap Here"),
			Panel(t, "Puzzle 6", "Swap them back once more.", false, "Tap Here"),
			Panel(t, "Puzzle 7", "Now clear the board before your shots run out!", true)
		};
		tutorial.classic = new[] {
			Panel(t, "Classic 1", "Aim above the launcher and release to fire. Match three or more of one colour to burst them.", true),
			Panel(t, "Classic 2", "Bursts in a row build a streak that multiplies your score.", true),
			Panel(t, "Classic 3", "Don't let the paint reach the bottom!", true)
		};
		tutorial.classicNextRow = new[] { Panel(t, "Classic Next Row", "Out of shots: a new row comes in and your shots refill.", true) };
		tutorial.classicBoost = new[] { Panel(t, "Classic Boost", "The score booster multiplies your points for 20 seconds. Tap it again to use it.", true) };
		tutorial.survival = new[] {
			Panel(t, "Survival 1", "Shots are unlimited, but a new row comes in whenever the countdown runs out.", true),
			Panel(t, "Survival 2", "Survive as long as you can!", true)
		};
		tutorial.survivalNextLevel = new[] { Panel(t, "Survival Next Level", "Next level! The rows now come in 5 seconds sooner.", true) };
		tutorial.survivalBoost = new[] { Panel(t, "Survival Boost", "Hold the clock stops the countdown for a while. Tap it again to use it.", true) };
		// All four main-menu lists share one empty array.
		tutorial.mainMenu = tutorial.mainMenuPuzzle = tutorial.mainMenuClassic = tutorial.mainMenuSurvival = new TutorialManager.FadingMenu[0];

		PaintballLauncher launcher = Make.Add<PaintballLauncher>("Launcher", null);
		// The launcher spot and the launcher's own position are the same point, (1.58125, -7.5,
		// 0).
		launcher.launcherPosition = launcher.transform.position = new Vector3(CentreX, -7.5f, 0);
		launcher.swappablePosition = new Vector3(0.85f, -7.65f, 0);
		launcher.launchSpeed = 10;
		launcher.shotCounter = shotCounter;
		launcher.bombPrefab = InGamePrefabs.Bomb(explosion);
		launcher.previewLine = Make.Add<LineRenderer>("Preview Line", launcher.transform);
		launcher.previewLine.enabled = false;
		paintballs.launcher = launcher;
		GameInput input = launcher.gameObject.AddComponent<GameInput>();
		input.launcher = launcher;
		// The input's wall limits are the inner faces of the side walls.
		input.leftWall = Left;
		input.rightWall = Right;
		wallAimPowerup.gameInput = input;

		// Side walls bounce a flying ball, the top wall holds it, the top border anchors what sticks in row 0.
		Wall("Left Wall", new Vector2(Left - 0.25f, -4), new Vector2(0.5f, 10), true, walls).tag = "Border";
		// Each side wall is 0.5 wide with its centre 0.25 outside the play area, so its inner face
		// lies on Left or Right; 10 high around y -4 spans y 1 to -9.
		Wall("Right Wall", new Vector2(Right + 0.25f, -4), new Vector2(0.5f, 10), true, walls).tag = "Border";
		// The top wall is the only solid one; centred 0.25 above Top and 0.5 high, its lower face
		// is at Top.
		Wall("Top Wall", new Vector2(CentreX, Top + 0.25f), new Vector2(Right - Left, 0.5f), false, walls).tag = "Border";
		// The top border is a trigger from y 0 up to Top.
		Wall("Top Border", new Vector2(CentreX, Top / 2), new Vector2(Right - Left, Top), true, walls).AddComponent<TopBorder>();
		// Its top edge is below the danger band (the lowest ball at y -6.5 to -6.7, swelling as it sticks) and above the launcher.
		GameObject gameOver = Wall("Game Over", new Vector2(CentreX, -7.1f), new Vector2(Right - Left, 0.5f), true, bottom);
		gameOver.AddComponent<GameOver>();
		// Unity reports 2D trigger contacts only when a Rigidbody2D takes part; a kinematic one
		// keeps the line in place.
		gameOver.AddComponent<Rigidbody2D>().isKinematic = true;

		Transform menus = Make.Object("Menus", null).transform;
		menu.dimmer = Make.Add<UITexture>("Dimmer", menus);
		// The dimmer starts as fully transparent black.
		menu.dimmer.color = new Color(0, 0, 0, 0);

		menu.pauseMenu = Menu(menus, "Pause", "Paused");
		// Besides Resume, the pause menu gets the Retry and Main Menu buttons.
		Make.Button("Resume", menu.pauseMenu.container.transform, menu.Play);
		Choices(menu, menu.pauseMenu);

		menu.gameOverMenu = Menu(menus, "Game Over", "Game Over");
		// The background textures sit inside the game-over menus but are handed to the
		// GameManager.
		gameManager.classicBackground = Make.Add<UITexture>("Background", menu.gameOverMenu.container.transform);
		Make.Label("Score", menu.gameOverMenu.container.transform).gameObject.AddComponent<ScoreLabel>();
		Choices(menu, menu.gameOverMenu);
		Leaderboard(menu.gameOverMenu, menu.ShowLeaderboardClassic);

		menu.gameOverSurvivalMenu = Menu(menus, "Game Over Survival", "Game Over");
		gameManager.survivalBackground = Make.Add<UITexture>("Background", menu.gameOverSurvivalMenu.container.transform);
		Make.Label("Time", menu.gameOverSurvivalMenu.container.transform).gameObject.AddComponent<ScoreLabel>();
		Choices(menu, menu.gameOverSurvivalMenu);
		Leaderboard(menu.gameOverSurvivalMenu, menu.ShowLeaderboardSurvival);

		// The continue menu offers Gems, Ad and No, where No leads to the puzzle game-over menu.
		menu.continuePuzzleMenu = Menu(menus, "Continue", "Out of shots!", "Keep playing? 50 more shots for 30 gems, or 25 shots for watching an ad.");
		Make.Button("Gems", menu.continuePuzzleMenu.container.transform, menu.ContinuePuzzleForGems);
		Make.Button("Ad", menu.continuePuzzleMenu.container.transform, menu.ContinuePuzzleForAd);
		Make.Button("No", menu.continuePuzzleMenu.container.transform, menu.ShowPuzzleGameOverMenu);

		menu.gameOverPuzzleMenu = Menu(menus, "Failed", "Level Failed");
		Choices(menu, menu.gameOverPuzzleMenu);

		menu.gameWinPuzzleMenu = Menu(menus, "Win", "Level Cleared!");
		Make.Label("Earned", menu.gameWinPuzzleMenu.container.transform).gameObject.AddComponent<PuzzleEarnedLabel>();
		Make.Button("Next", menu.gameWinPuzzleMenu.container.transform, menu.NextLevel).gameObject.AddComponent<NextLevelPuzzle>();
		Choices(menu, menu.gameWinPuzzleMenu);

		// Unlike the Win menu, the final win menu has no Next button.
		menu.gameWinPuzleMenuFinal = Menu(menus, "Win Final", "All Levels Cleared!");
		Make.Label("Earned", menu.gameWinPuzleMenuFinal.container.transform).gameObject.AddComponent<PuzzleEarnedLabel>();
		Choices(menu, menu.gameWinPuzleMenuFinal);

		menu.notEnoughGemsMenu = Menu(menus, "Not Enough Gems", "Not enough gems", "Get more gems from the gem shop in the main menu.");

		// Each prompt has Buy and No buttons; the large prompts share the small ones' callbacks.
		menu.promptBuyBombs = Prompt(menus, "Buy Bombs", "Out of bombs", "5 bombs for 30 gems", menu.BuyBombs, menu.NoBombs);
		menu.promptBuyBombsLarge = Prompt(menus, "Buy Bombs Large", "Out of bombs", "12 bombs for 50 gems", menu.BuyBombs, menu.NoBombs);
		menu.promptBuyTime = Prompt(menus, "Buy Time", "Hold the clock", "Use it again for 30 gems", menu.BuyTime, menu.NoTime);
		menu.promptBuyTimeLarge = Prompt(menus, "Buy Time Large", "Hold the clock", "Use it again for 50 gems", menu.BuyTime, menu.NoTime);
		menu.promptBuyMultiplier = Prompt(menus, "Buy Booster", "Score booster", "Use it again for 30 gems", menu.BuyMultiplier, menu.NoMultiplier);
		menu.promptBuyMultiplierLarge = Prompt(menus, "Buy Booster Large", "Score booster", "Use it again for 50 gems", menu.BuyMultiplier, menu.NoMultiplier);
		menu.promptBuyWallAim = Prompt(menus, "Buy Wall Aim", "Wall aim", "Aim off the walls for 30 gems", menu.BuyWallAim, menu.NoWallAim);

		menu.dangerPuzzle = Menu(menus, "Danger Puzzle", "Careful!", "Only 10 shots left.");
		// Each danger menu is closed by its own OK button.
		Make.Button("OK", menu.dangerPuzzle.container.transform, menu.CloseDangerPuzzle);
		menu.danger = Menu(menus, "Danger", "Danger!", "The paint is close to the bottom. If it reaches the line, the game is over.");
		Make.Button("OK", menu.danger.container.transform, menu.CloseDanger);
		// Moved below the screen only once their content stands, so the content keeps its place in them.
		foreach (Transform m in menus)
			if (m != menu.dimmer.transform)
				m.localPosition = new Vector3(0, -1200, 0);

		// The transition panel is made last.
		Make.TransitionPanel();
	}

	static string[] Clips(string name)
	{
		// "Game Over" gives "Game Over Female" and "Game Over Male".
		return new[] { name + " Female", name + " Male" };
	}

	static GameObject Outline(string name, Transform parent)
	{
		// The outline is an inactive "Circle" sprite with a CircleTimer, returned as its
		// GameObject.
		return Make.Sprite(name, parent, "Circle", false).gameObject.AddComponent<CircleTimer>().gameObject;
	}

	static GameObject Wall(string name, Vector2 centre, Vector2 size, bool trigger, int layer)
	{
		// The Vector2 centre becomes a position with z 0.
		GameObject go = Make.Object(name, null, centre);
		go.layer = layer;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// A tutorial panel: tap panels go on when clicked, the others when the game moves them on.
	/// </summary>
	static TutorialManager.FadingMenu Panel(Transform parent, string name, string text, bool tap, string hint = null, float minTime = 0.5f)
	{
		// A tap panel's text gets " Tap to continue." appended; every panel starts inactive.
		UILabel label = Make.Label(name, parent, tap ? text + " Tap to continue." : text, false);
		if (tap)
		{
			// The collider makes the label clickable, and the ProgressTutorial with onClick set
			// makes it a blocker for Commands.
			label.gameObject.AddComponent<BoxCollider>();
			label.gameObject.AddComponent<ProgressTutorial>().onClick = true;
		}
		// A flashing "Hint" sprite is added under the label only when a hint name is given.
		FlashUI flash = hint == null ? null : Make.Sprite(hint, label.transform, "Hint").gameObject.AddComponent<FlashUI>();
		// Panels stay up at least 0.5 by default; Puzzle 3 and 4 pass 2.5.
		return new TutorialManager.FadingMenu { container = label, minTime = minTime, flash = flash };
	}

	/// <summary>
	/// A sliding menu, closed: inactive (Build moves it below the screen).
	/// </summary>
	static InGameMenuManager.SlidingMenu Menu(Transform menus, string name, string title, string text = null)
	{
		// The container starts inactive, holding a Title label and, when text is given, a Text
		// label.
		GameObject container = Make.Object(name, menus, false);
		Make.Label("Title", container.transform, title);
		if (text != null)
			Make.Label("Text", container.transform, text);
		return new InGameMenuManager.SlidingMenu { container = container };
	}

	static InGameMenuManager.SlidingMenu Prompt(Transform menus, string name, string title, string price, EventDelegate.Callback buy, EventDelegate.Callback no)
	{
		// The price is shown as the menu's text.
		InGameMenuManager.SlidingMenu prompt = Menu(menus, name, title, price);
		Make.Button("Buy", prompt.container.transform, buy);
		Make.Button("No", prompt.container.transform, no);
		return prompt;
	}

	static void Choices(InGameMenuManager menu, InGameMenuManager.SlidingMenu slidingMenu)
	{
		// The two buttons call the menu manager's Retry and MainMenu.
		Make.Button("Retry", slidingMenu.container.transform, menu.Retry);
		Make.Button("Main Menu", slidingMenu.container.transform, menu.MainMenu);
	}

	static void Leaderboard(InGameMenuManager.SlidingMenu slidingMenu, EventDelegate.Callback show)
	{
		// The leaderboard button carries a PlatformDependant with Android set.
		Make.Button("Leaderboard", slidingMenu.container.transform, show).gameObject.AddComponent<PlatformDependant>().Android = true;
	}
}
