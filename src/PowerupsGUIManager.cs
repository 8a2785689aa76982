/*
 * Runs the powerup selection screen shown before a game. On enable it starts a gem preview in
 * GemManager, clears every toggle and schedules Init, which shows the items for the current game
 * type and may start that mode's menu tutorial. Each toggle change calls SelectionChanged, which
 * charges or refunds preview gems for toggles whose state moved. An availability pass then
 * disables items the preview balance cannot cover. PlayGame applies the preview before changing
 * scene, and disabling the screen ends the preview.
 */
using UnityEngine;
using System.Collections;

public class PowerupsGUIManager : MonoBehaviour {
	/// <summary>
	/// Indices into containers used by NotEnoughGems: the two bombs are always treated as
	/// alternatives, and the minor and major powerups are too outside Puzzle mode.
	/// </summary>
	private const int BombSmall = 0;
	private const int BombLarge = 1;
	private const int MinorPowerup = 2;
	private const int MajorPowerup = 3;

	public MainMenuGUIManager mainMenuManager;
	public GameObject[] containers;

	public GameObject[] puzzlesItems;
	public GameObject[] classicItems;
	public GameObject[] survivalItems;

	/// <summary>
	/// Last known on/off state of each container, kept parallel to containers, so each change is
	/// charged or refunded exactly once.
	/// </summary>
	private bool[] values;

	void OnEnable()
	{
		GemManager.instance.StartPreview();
		GemManager.instance.ChangedPreview += GemsChanged;

		foreach(GameObject powerup in containers)
		{
			powerup.GetComponent<UIToggle>().value = false;
		}

		values = new bool[containers.Length];
		for(int i = 0; i < values.Length; i++)
		{
			values[i] = false;
		}

		UpdateAvailability();

		// Init is scheduled through Invoke rather than called inside OnEnable.
		Invoke("Init", 0f);
	}

	void Init()
	{
		PowerupManager.instance.ResetPowerups();

		if(GameInfo.instance.gameType == GameType.Puzzle)
		{
			foreach(GameObject powerup in puzzlesItems)
			{
				powerup.SetActive(true);
			}

			foreach(GameObject powerup in classicItems)
			{
				powerup.SetActive(false);
			}

			foreach(GameObject powerup in survivalItems)
			{
				powerup.SetActive(false);
			}

			if(PlayerPrefs.GetInt("Tutorial Main Menu Puzzle") == 0)
			{
				TutorialManager.instance.StartMainMenuPuzzleTutorial();
			}
		}
		else if(GameInfo.instance.gameType == GameType.Classic)
		{
			foreach(GameObject powerup in puzzlesItems)
			{
				powerup.SetActive(false);
			}
			
			foreach(GameObject powerup in classicItems)
			{
				powerup.SetActive(true);
			}
			
			foreach(GameObject powerup in survivalItems)
			{
				powerup.SetActive(false);
			}
			
			if(PlayerPrefs.GetInt("Tutorial Main Menu Classic") == 0)
			{
				TutorialManager.instance.StartMainMenuClassicTutorial();
			}
		}
		else
		{
			foreach(GameObject powerup in survivalItems)
			{
				powerup.SetActive(true);
			}

			foreach(GameObject powerup in puzzlesItems)
			{
				powerup.SetActive(false);
			}
			
			foreach(GameObject powerup in classicItems)
			{
				powerup.SetActive(false);
			}

			if(PlayerPrefs.GetInt("Tutorial Main Menu Survival") == 0)
			{
				TutorialManager.instance.StartMainMenuSurvivalTutorial();
			}
		}
	}
	
	void OnDisable()
	{
		GemManager.instance.ChangedPreview -= GemsChanged;

		for(int i = 0; i < containers.Length; i++)
		{
			containers[i].GetComponent<UIToggle>().value = false;
		}

		GemManager.instance.EndPreview();
	}
	
	public void PlayGame()
	{
		if(TutorialManager.instance.tutorialInProgress)
		{
			return;
		}

		GemManager.instance.ApplyPreview();
		SceneManager.instance.TransitionToScene("InGame");
	}

	public void SelectionChanged()
	{
		// Ignores toggle events raised while a level is loading.
		if(Application.isLoadingLevel)
		{
			return;
		}

		// Powerup state is rebuilt from every toggle on each change, not patched per toggle.
		PowerupManager.instance.ResetPowerups();
		for(int i = 0; i < containers.Length; i++)
		{
			UIToggle toggle = containers[i].GetComponent<UIToggle>();
			PowerupManager.instance.UpdatePowerup(i, toggle.value);
			// Only a toggle whose state changed moves gems: switching on removes its price and
			// switching off adds it back, so enabling and then disabling a 50-gem item leaves the
			// balance unchanged.
			if(values[i] != toggle.value)
			{
				if(toggle.value)
				{
					GemManager.instance.RemoveGems(containers[i].GetComponent<GemPrice>().price);
					containers[i].GetComponent<GemPrice>().ShowTooltip();
				}
				else
				{
					GemManager.instance.AddGems(containers[i].GetComponent<GemPrice>().price);
					containers[i].GetComponent<GemPrice>().HideTooltip();
				}
				values[i] = toggle.value;
			}
		}

		UpdateAvailability();
	}

	void UpdateAvailability()
	{
		for(int i = 0; i < containers.Length; i++)
		{
			// A selected item stays enabled so it can always be switched off, even at a zero
			// balance.
			if(values[i])
			{
				UpdateColor(containers[i], true);
			}
			else if(NotEnoughGems(i))
			{
				UpdateColor(containers[i], false);
			}
			else
			{
				UpdateColor(containers[i], true);
			}
		}
	}

	bool NotEnoughGems(int i)
	{
		// If the conflicting item is selected, its price is subtracted from this item's cost, as
		// for a swap. For example, with a large bomb at 30, a selected small bomb at 10 and a
		// preview balance of 15: 30 - 10 = 20 > 15, so the large bomb is disabled; with a balance
		// of 25 it would stay enabled.
		int powerupConflictIndex = -1;

		switch(i)
		{
		case BombSmall:
			powerupConflictIndex = BombLarge;
			break;
		case BombLarge:
			powerupConflictIndex = BombSmall;
			break;
		case MinorPowerup:
			if(GameInfo.instance.gameType != GameType.Puzzle)
			{
				powerupConflictIndex = MajorPowerup;
			}
			break;
		case MajorPowerup:
			if(GameInfo.instance.gameType != GameType.Puzzle)
			{
				powerupConflictIndex = MinorPowerup;
			}
			break;
		default:
			powerupConflictIndex = -1;
			break;
		}
		
		int altPrice = 0;
		if(powerupConflictIndex != -1 && values[powerupConflictIndex])
		{
			altPrice = containers[powerupConflictIndex].GetComponent<GemPrice>().price;
		}

		return containers[i].GetComponent<GemPrice>().price - altPrice > GemManager.instance.GetPreviewGems();
	}

	void UpdateColor(GameObject toggle, bool buttonEnabled)
	{		
		UpdateColor(toggle, buttonEnabled, true);
	}

	void UpdateColor(GameObject toggle, bool buttonEnabled, bool repeat)
	{
		// Every UIButtonColor on the toggle gets the same state, and the collider follows it so a
		// disabled item cannot be clicked.
		UIButtonColor[] colors = toggle.GetComponents<UIButtonColor>();
		foreach(UIButtonColor color in colors)
		{
			if(buttonEnabled)
			{
				color.SetState(UIButtonColor.State.Normal, true);
				toggle.collider.enabled = true;
			}
			else
			{
				color.SetState(UIButtonColor.State.Disabled, true);
				toggle.collider.enabled = false;
			}
		}

		// Applies the same state once more a frame later, with repeat false so it happens only
		// once; this runs only while active, because a coroutine cannot start on an inactive
		// object.
		if(repeat && gameObject.activeInHierarchy)
		{
			StartCoroutine(UpdateColorDelayed(toggle, buttonEnabled));
		}
	}

	IEnumerator UpdateColorDelayed(GameObject toggle, bool buttonEnabled)
	{
		yield return null;
		
		UpdateColor(toggle, buttonEnabled, false);
	}

	/// <summary>
	/// Any change to the preview balance re-checks affordability for all items.
	/// </summary>
	void GemsChanged(int newGems, int changed)
	{
		UpdateAvailability();
	}
}
