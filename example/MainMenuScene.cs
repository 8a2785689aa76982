/*
 * Builds the main menu scene in code: the background, store, tutorial panels, gem counter and
 * eight menu containers under "UI". It then registers those containers with MainMenuGUIManager as
 * Menu records, each with its transitions. Build fills the static ui, manager and tutorialPanels
 * fields first, because the widget-making helpers parent to them and bind buttons to the manager.
 * Buttons made by Open and Choice call ShowMenu on their target container, and Back buttons call
 * BackMenu. Moving deeper slides the next menu up from below, while going back brings the earlier
 * one down from above.
 */
using UnityEngine;
using Make = Build;
using Menu = MainMenuGUIManager.Menu;
using Transition = MainMenuGUIManager.Menu.Transition;

/// <summary>
/// The main menu: eight menus under "UI" with their transitions, the first-visit tutorials, the
/// store and the gem balance.
/// </summary>
public static class MainMenuScene
{
	/// <summary>
	/// Vertical offset where a sliding menu rests while hidden: +Away above, -Away below.
	/// </summary>
	const float Away = 1400;

	/// <summary>
	/// Parents for created widgets: ui for menu containers, tutorialPanels for tutorial panels;
	/// Build sets both before any helper uses them.
	/// </summary>
	static Transform ui, tutorialPanels;
	/// <summary>
	/// The scene's menu controller; Open, Back and BuildTips bind buttons to its methods, so it
	/// must be assigned before they are called.
	/// </summary>
	static MainMenuGUIManager manager;

	public static void Build()
	{
		Make.TransitionPanel();
		GameObject background = Make.Object("Background", null);
		background.AddComponent<UITexture>().mainTexture = Make.Texture("Main Menu Background");
		background.AddComponent<BackgroundMovement>();
		// Its Buy methods become the Marketplace buttons' callbacks further down.
		IAPManager store = Make.Add<IAPManager>("Store", null);
		// Before the menus: MainMenuGUIManager's Awake may start the first-visit tutorial.
		TutorialManager tutorial = Make.Add<TutorialManager>("Tutorial", null);
		tutorialPanels = tutorial.transform;

		ui = Make.Object("UI", null).transform;
		// The menu controller sits on the UI root, which is the parent of every menu container.
		manager = ui.gameObject.AddComponent<MainMenuGUIManager>();
		UILabel gems = Make.Label("Gems", ui);
		// A hidden "+1" label under the gem count, handed to MainMenuGems.
		UILabel added = Make.Label("Added", gems.transform, "+1");
		added.alpha = 0;
		gems.gameObject.AddComponent<MainMenuGems>().addedGems = added;

		// The bool pair is (starts active, starts at zero scale); the three zero-scale containers
		// are the ones whose transitions are Scale, so they grow from nothing.
		GameObject main = Container("Main", true, false);
		GameObject difficulty = Container("Difficulty", false, false);
		GameObject puzzles = Container("Puzzles", false, false);
		GameObject powerups = Container("Powerups", false, false);
		GameObject settings = Container("Settings", false, true);
		GameObject tips = Container("Tips", false, false);
		GameObject market = Container("Marketplace", false, true);
		GameObject quit = Container("Quit", false, true);
		// Settings' toggles and Back button go under this child rather than under the container
		// itself.
		Transform settingsContent = Make.Object("Offset", settings.transform).transform;
		manager.quitContainer = quit;

		// Main
		Choice<ChooseGameType>("Classic", main, difficulty, new Vector3(0, 300, 0)).type = GameType.Classic;
		// Classic and Survival share the difficulty menu; Puzzles goes to the stage grid instead,
		// with no difficulty step.
		Choice<ChooseGameType>("Survival", main, difficulty, new Vector3(0, 150, 0)).type = GameType.Survival;
		Choice<ChooseGameType>("Puzzles", main, puzzles, new Vector3(0, 0, 0)).type = GameType.Puzzle;
		// Kept so the Settings menu's Scale transition can grow out of this button.
		Transform settingsButton = Open("Settings", main, settings, new Vector3(-250, -450, 0)).transform;
		Open("Tips", main, tips, new Vector3(-80, -450, 0));
		Open("Marketplace", main, market, new Vector3(80, -450, 0));
		UIButton leaderboards = Make.Button("Leaderboards", main.transform, manager.ShowLeaderboards);
		leaderboards.transform.localPosition = new Vector3(250, -450, 0);
		// Leaderboards is flagged for Android and the badge for iPhone through PlatformDependant.
		leaderboards.gameObject.AddComponent<PlatformDependant>().Android = true;
		Make.Sprite("Badge", main.transform, "Badge").gameObject.AddComponent<PlatformDependant>().iPhone = true;

		// Difficulty
		Choice<ChooseDifficulty>("Easy", difficulty, powerups, new Vector3(0, 200, 0)).difficulty = GameDifficulty.Easy;
		Choice<ChooseDifficulty>("Medium", difficulty, powerups, new Vector3(0, 0, 0)).difficulty = GameDifficulty.Medium;
		Choice<ChooseDifficulty>("Hard", difficulty, powerups, new Vector3(0, -200, 0)).difficulty = GameDifficulty.Hard;
		Back(difficulty.transform);

		// Difficulty choices and puzzle stages both lead on to the same power-up menu.
		BuildPuzzles(puzzles, powerups);
		BuildPowerups(powerups);

		// Settings: both toggles start on (sound playing); a saved mute turns them off in Awake.
		MusicMute musicMute = null;
		// The lambda reads musicMute only when the toggle changes, and by then the next line has
		// assigned it; the toggle must exist first because the mute component keeps a reference to
		// it.
		UIToggle music = Make.Toggle("Music", settingsContent, 0, () => musicMute.ValueChanged(), true);
		musicMute = music.gameObject.AddComponent<MusicMute>();
		musicMute.toggle = music;
		Make.Label("Text", music.transform, "Music");
		SFXMute soundMute = null;
		UIToggle sound = Make.Toggle("Sound", settingsContent, 0, () => soundMute.ValueChanged(), true);
		soundMute = sound.gameObject.AddComponent<SFXMute>();
		soundMute.toggle = sound;
		Make.Label("Text", sound.transform, "Sound effects");
		Back(settingsContent);

		BuildTips(tips);

		// Marketplace: the packs' store items, named by what IAPManager grants for each.
		Pack("Starter", market, store.Buy200Gems, "100 gems");
		Pack("Pro", market, store.Buy500Gems, "250 gems");
		Pack("Expert", market, store.Buy2000Gems, "800 gems");
		Pack("Master", market, store.Buy5000Gems, "2000 gems");
		Back(market.transform);

		Make.Label("Text", quit.transform, "Leave the game?");
		Make.Button("Yes", quit.transform, manager.Quit);
		Make.Button("No", quit.transform, manager.BackMenu);

		// Indexed as MenuType; LoadPowerupMenu needs the power-up menu at 6.
		manager.menus = new Menu[] {
			NewMenu(MenuType.Main, main, Move(MenuType.Classic, Away), Move(MenuType.Puzzles, Away), Move(MenuType.Powerups, Away),
				Move(MenuType.Tips, Away), Fade(MenuType.Settings), Fade(MenuType.Marketplace), Fade(MenuType.Quit)),
			NewMenu(MenuType.Tips, tips, Move(MenuType.Main, -Away)),
			NewMenu(MenuType.Settings, settings, Scale(MenuType.Main, settingsButton)),
			NewMenu(MenuType.Marketplace, market, Scale(MenuType.Main, null)),
			NewMenu(MenuType.Classic, difficulty, Move(MenuType.Main, -Away), Move(MenuType.Powerups, Away)),
			NewMenu(MenuType.Puzzles, puzzles, Move(MenuType.Main, -Away), Move(MenuType.Powerups, Away)),
			NewMenu(MenuType.Powerups, powerups, Move(MenuType.Main, -Away), Move(MenuType.Classic, -Away), Move(MenuType.Puzzles, -Away)),
			NewMenu(MenuType.Quit, quit, Scale(MenuType.Main, null)),
		};

		// Of these three panels, the second points at the Puzzles button and the third at the gem
		// count.
		tutorial.mainMenu = new[] {
			Panel("Main 1", "Welcome! Fire paint balls at the board: three or more of a colour burst.", null),
			Panel("Main 2", "Classic and Survival go on until the paint reaches the bottom; Puzzles are boards to clear in a set number of shots.", main.transform.Find("Puzzles")),
			Panel("Main 3", "Gems buy power-ups before a game. Tap to begin.", gems.transform),
		};
		// Each mode gets a two-panel power-up tutorial whose second panel explains that mode's own
		// boost.
		tutorial.mainMenuClassic = PowerupTutorial("Classic", "The score booster doubles or quadruples your points for 20 seconds.");
		tutorial.mainMenuSurvival = PowerupTutorial("Survival", "Holding the clock keeps the next row away for 15 or 30 seconds.");
		tutorial.mainMenuPuzzle = PowerupTutorial("Puzzle", "Wall aim shows the bounce off the walls; extra shots give you 25 more.");
	}

	static GameObject Container(string name, bool active, bool scaled)
	{
		// The third argument is the starting active state, so only Main starts visible.
		GameObject container = Make.Add<UIWidget>(name, ui, active).gameObject;
		if (scaled)
			container.transform.localScale = Vector3.zero;
		UISprite title = Make.Sprite("Title", container.transform, name + " Title");
		// Inactive menus' titles start transparent, and Main's starts opaque.
		title.alpha = active ? 1 : 0;
		title.transform.localPosition = new Vector3(0, 520, 0);
		return container;
	}

	static Menu NewMenu(MenuType type, GameObject container, params Transition[] transitions)
	{
		Menu menu = new Menu { menuType = type, container = container, transitions = transitions };
		// Relies on Container having made a child named "Title"; its label text comes from Titles,
		// looked up by the menu's type.
		menu.title = container.transform.Find("Title").GetComponent<UISprite>();
		Make.Label("Text", menu.title.transform, Titles[(int)type]);
		return menu;
	}

	/// <summary>
	/// Indexed by (int)MenuType in the same order as the menus array; the Classic slot reads
	/// "Difficulty" because that menu is the difficulty choice.
	/// </summary>
	static readonly string[] Titles = { "Main Menu", "Tips", "Settings", "Gem Shop", "Difficulty", "Puzzles", "Power-ups", "Quit" };

	static Transition Fade(MenuType from)
	{
		// No tween time is set, so the Transition's field default applies.
		return new Transition { menu = from, transitionType = TransitionType.Fade };
	}

	/// <summary>
	/// Slides in from y (below when negative) and back out there.
	/// </summary>
	static Transition Move(MenuType from, float y)
	{
		return new Transition { menu = from, transitionType = TransitionType.Move, inactivePosition = new Vector3(0, y, 0), tweenTime = 0.5f };
	}

	/// <summary>
	/// Grows out of the button that opened it (or the centre) and shrinks back; the two positions
	/// are scales here.
	/// </summary>
	static Transition Scale(MenuType from, Transform button)
	{
		return new Transition { menu = from, transitionType = TransitionType.Scale, activePosition = Vector3.one, inactivePosition = Vector3.zero,
			scaleTarget = button, tweenType = LeanTweenType.easeOutQuad, tweenOutType = LeanTweenType.easeInQuad, tweenTime = 0.3f };
	}

	static UIButton Open(string name, GameObject parent, GameObject menu, Vector3 position)
	{
		// The lambda captures menu, so each button opens its own target container.
		UIButton button = Make.Button(name, parent.transform, () => manager.ShowMenu(menu));
		button.transform.localPosition = position;
		return button;
	}

	/// <summary>
	/// A button that records a choice (its own OnClick) and opens the next menu.
	/// </summary>
	static T Choice<T>(string name, GameObject parent, GameObject menu, Vector3 position) where T : Component, new()
	{
		return Open(name, parent, menu, position).gameObject.AddComponent<T>();
	}

	static void Back(Transform parent)
	{
		// Every Back button sits at the same spot, bottom left at (-280, -560).
		Make.Button("Back", parent, manager.BackMenu).transform.localPosition = new Vector3(-280, -560, 0);
	}

	static void Pack(string name, GameObject market, EventDelegate.Callback buy, string text)
	{
		// The pack's text is a label child of its store button.
		Make.Label("Text", Make.Button(name, market.transform, buy).transform, text);
	}

	static void BuildPuzzles(GameObject puzzles, GameObject powerups)
	{
		PuzzleStageGUIManager stages = puzzles.AddComponent<PuzzleStageGUIManager>();
		// Twenty-five slots, one for each button made in the loop.
		stages.puzzleStages = new PuzzleNumber[25];
		for (int i = 0; i < 25; i++)
		{
			// Five columns 120 apart and rows 130 apart: i = 7 gives column 2, row 1, so "Stage 8"
			// lands at (0, 170), and i = 24 lands at (240, -220).
			GameObject stage = Choice<ChooseLevel>("Stage " + (i + 1), puzzles, powerups, new Vector3(-240 + i % 5 * 120, 300 - i / 5 * 130, 0)).gameObject;
			Transform t = stage.transform;
			UISprite lockSprite = Make.Sprite("Lock", t, "Lock");
			lockSprite.gameObject.AddComponent<BoxCollider>();
			// Six digit sprites per stage: one for a single digit, two for two digits and three
			// for three.
			stages.puzzleStages[i] = new PuzzleNumber {
				numberSingle = Make.Sprite("Digit", t), number1 = Make.Sprite("Tens", t), number2 = Make.Sprite("Ones", t),
				numberTriple1 = Make.Sprite("Hundreds", t), numberTriple2 = Make.Sprite("Tens 3", t), numberTriple3 = Make.Sprite("Ones 3", t),
				lockSprite = lockSprite,
			};
		}
		stages.previousButton = Make.Button("Previous", puzzles.transform, stages.PreviousPage);
		stages.nextButton = Make.Button("Next", puzzles.transform, stages.NextPage);
		Back(puzzles.transform);
	}

	/// <summary>
	/// Four priced toggles: 0 and 1 the bombs (one group), 2 and 3 the mode's small and large boost
	/// (another group; in Puzzle they are wall aim and extra shots, priced apart and not exclusive).
	/// </summary>
	static void BuildPowerups(GameObject powerups)
	{
		PowerupsGUIManager shop = powerups.AddComponent<PowerupsGUIManager>();
		// Gives the power-up shop a reference to the menu controller.
		shop.mainMenuManager = manager;
		GemPrice smallBomb = PowerupToggle(shop, powerups, "Small Bomb", 1, 10, "Bombs in the game: 5 for 30 gems.");
		Make.Label("Text", smallBomb.transform, "Small bomb: 10 gems");
		GemPrice largeBomb = PowerupToggle(shop, powerups, "Large Bomb", 1, 25, "Bombs in the game: 12 for 50 gems.");
		Make.Label("Text", largeBomb.transform, "Large bomb: 25 gems");
		// Boosts get no tooltip text here; Special gives them one per game type.
		GemPrice smallBoost = PowerupToggle(shop, powerups, "Small Boost", 2, 10, null);
		Special(smallBoost, 15, new[] { "Score x2 for 20 seconds.", "Wall aim: see the bounce off the walls.", "The clock holds for 15 seconds." });
		GemPrice largeBoost = PowerupToggle(shop, powerups, "Large Boost", 2, 25, null);
		Special(largeBoost, 20, new[] { "Score x4 for 20 seconds.", "25 extra shots.", "The clock holds for 30 seconds." });
		// The order matches toggle indices 0 to 3 in the summary above.
		shop.containers = new[] { smallBomb.gameObject, largeBomb.gameObject, smallBoost.gameObject, largeBoost.gameObject };

		// Each mode's pair of inactive labels under the two boost toggles, small boost first.
		shop.classicItems = new[] { Item(smallBoost, "Classic", "Score x2: 10 gems"), Item(largeBoost, "Classic", "Score x4: 25 gems") };
		shop.puzzlesItems = new[] { Item(smallBoost, "Puzzle", "Wall aim: 15 gems"), Item(largeBoost, "Puzzle", "25 extra shots: 20 gems") };
		shop.survivalItems = new[] { Item(smallBoost, "Survival", "Clock 15 s: 10 gems"), Item(largeBoost, "Survival", "Clock 30 s: 25 gems") };

		// Play sits bottom right, across from the Back button at x -280.
		Make.Button("Play", powerups.transform, shop.PlayGame).transform.localPosition = new Vector3(200, -560, 0);
		Back(powerups.transform);
	}

	static GemPrice PowerupToggle(PowerupsGUIManager shop, GameObject menu, string name, int group, int price, string tooltip)
	{
		// Each toggle starts off and calls the shop's SelectionChanged when it flips.
		UIToggle toggle = Make.Toggle(name, menu.transform, group, shop.SelectionChanged, false);
		toggle.gameObject.AddComponent<UIButtonColor>();
		GemPrice gemPrice = toggle.gameObject.AddComponent<GemPrice>();
		gemPrice.toggleGroup = group;
		// Price and standard price start equal; for example, price 25 gives the sprite name "25
		// Gems".
		gemPrice.price = gemPrice.standardPrice = price;
		gemPrice.standardImage = price + " Gems";
		Make.Sprite("Gems", toggle.transform, gemPrice.standardImage);
		// The tooltip starts both inactive and transparent.
		gemPrice.tooltipContainer = Make.Sprite("Tooltip", toggle.transform, "Tooltip", false);
		gemPrice.tooltipContainer.alpha = 0;
		gemPrice.tooltipTitle = Make.Sprite("Title", gemPrice.tooltipContainer.transform, name + " Title");
		// A null tooltip becomes an empty message.
		gemPrice.tooltipMessage = Make.Label("Message", gemPrice.tooltipContainer.transform, tooltip ?? "");
		return gemPrice;
	}

	/// <summary>
	/// A boost: its tooltip per game type (Classic, Puzzle, Survival) and its own puzzle price.
	/// </summary>
	static void Special(GemPrice gemPrice, int puzzlePrice, string[] messages)
	{
		// For example, the small boost costs 10 gems elsewhere but 15 in Puzzle, shown with the
		// sprite "15 Gems".
		gemPrice.useSpecialPuzzlePrice = true;
		gemPrice.specialPuzzlePrice = puzzlePrice;
		gemPrice.specialPuzzleImage = puzzlePrice + " Gems";
		gemPrice.useCustomTooltips = true;
		// Title names follow the same order as the messages: Classic (score), Puzzle, Survival
		// (clock).
		gemPrice.tooltipTitleNames = new[] { "Score Title", "Puzzle Title", "Clock Title" };
		gemPrice.tooltipMessages = messages;
	}

	static GameObject Item(GemPrice toggle, string mode, string text)
	{
		// Created inactive and named after the mode, under the boost toggle.
		return Make.Label(mode, toggle.transform, text, false).gameObject;
	}

	static void BuildTips(GameObject tips)
	{
		TipsGUIManager pages = tips.AddComponent<TipsGUIManager>();
		string[] texts = {
			"Aim at a group of the same colour: three or more burst.",
			"Balls left hanging when their support bursts fall and score too.",
			"Bounce shots off the side walls to reach hidden spots.",
			"Swap the loaded ball with the spare by tapping the spare.",
		};
		// One fader per text, so the number of texts sets how many pages and tabs exist.
		pages.tips = new TipsGUIManager.TipFader[texts.Length];
		for (int i = 0; i < texts.Length; i++)
		{
			UITexture tip = Make.Add<UITexture>("Tip " + (i + 1), tips.transform);
			tip.mainTexture = Make.Texture("Tip " + (i + 1));
			// Every tip starts transparent, the first one included.
			tip.alpha = 0;
			Make.Label("Text", tip.transform, texts[i]);
			pages.tips[i] = new TipsGUIManager.TipFader { tip = tip };
			TipsTab tab = Make.Clickable<TipsTab>("Tab " + (i + 1), tips.transform);
			tab.manager = pages;
			// Tab pages are numbered from 1, while the tips array starts at 0.
			tab.tipPage = i + 1;
		}
		// The first tip is the current page at start.
		pages.curTip = pages.tips[0].tip;
		pages.previousButton = Make.Button("Previous", tips.transform, pages.PreviousTip);
		pages.nextButton = Make.Button("Next", tips.transform, pages.NextTip);
		UIButton link = Make.Button("Link", tips.transform);
		// The click goes to a TipsLink on the same button, so that component is added before the
		// delegate that points at it is made.
		link.onClick.Add(new EventDelegate(link.gameObject.AddComponent<TipsLink>().Click));
		Make.Button("More", tips.transform, manager.OpenTips);
		Back(tips.transform);
	}

	/// <summary>
	/// A tap-to-continue tutorial panel; hint is the widget it points at, which flashes meanwhile.
	/// </summary>
	static TutorialManager.FadingMenu Panel(string name, string text, Transform hint)
	{
		// Each panel starts inactive under the tutorial object and is set to advance on a tap.
		ProgressTutorial panel = Make.Clickable<ProgressTutorial>(name, tutorialPanels, false);
		panel.onClick = true;
		Make.Label("Text", panel.transform, text);
		FlashUI flash = null;
		if (hint != null)
		{
			UISprite arrow = Make.Sprite("Hint", panel.transform, "Arrow");
			// The arrow sits 80 units above the hint's local position.
			arrow.transform.localPosition = hint.localPosition + new Vector3(0, 80, 0);
			flash = arrow.gameObject.AddComponent<FlashUI>();
		}
		// flash stays null for panels with no hint.
		return new TutorialManager.FadingMenu { container = panel.GetComponent<UIWidget>(), minTime = 0.5f, flash = flash };
	}

	static TutorialManager.FadingMenu[] PowerupTutorial(string mode, string text)
	{
		return new[] {
			Panel(mode + " 1", "Power-ups cost gems and last for one game. Pick any you can afford.", null),
			Panel(mode + " 2", text + " Then tap Play.", null),
		};
	}
}
